using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as a <see cref="System.Decimal"/> value.
    /// </summary>
    [Serializable]
    public class DecimalParameter : ComparableParameter<decimal>
    {
        /// <summary>
        /// Min and max range checks come from ComparableParameter.
        /// </summary>
        public DecimalParameter(string name, string description) : base(name, description) { }
    }
}
