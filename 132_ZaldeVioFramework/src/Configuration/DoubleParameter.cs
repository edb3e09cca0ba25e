using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as a <see cref="System.Double"/> value.
    /// </summary>
    [Serializable]
    public class DoubleParameter : ComparableParameter<double>
    {
        /// <summary>
        /// Min and max range checks come from ComparableParameter.
        /// </summary>
        public DoubleParameter(string name, string description) : base(name, description) { }
    }
}
