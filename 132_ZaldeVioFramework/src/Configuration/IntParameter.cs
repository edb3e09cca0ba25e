using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as a <see cref="System.Int32"/> value.
    /// </summary>
    [Serializable]
    public class IntParameter : ComparableParameter<int>
    {
        /// <summary>
        /// Min and max range checks come from ComparableParameter.
        /// </summary>
        public IntParameter(string name, string description) : base(name, description) { }
    }
}
