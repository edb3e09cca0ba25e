using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as a <see cref="System.Boolean"/> value.
    /// </summary>
    [Serializable]
    public class BooleanParameter : Parameter<bool>
    {
        /// <summary>
        /// Conversion between text and bool is left to Parameter&lt;bool&gt;.
        /// </summary>
        public BooleanParameter(string name, string description) : base(name, description) { }
    }
}
