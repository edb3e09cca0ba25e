using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as a <see cref="System.Int64"/> value.
    /// </summary>
    [Serializable]
    public class LongParameter : ComparableParameter<long>
    {
        /// <summary>
        /// Min and max range checks come from ComparableParameter.
        /// </summary>
        public LongParameter(string name, string description) : base(name, description) { }
    }
}
