using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as an arbitrary <see cref="System.String"/>.
    /// </summary>
    [Serializable]
    public class StringParameter : Parameter<string>
    {
        public StringParameter(string name, string description) : base(name, description) { }

        /// <summary>
        /// The form callers use when they name the parameter toParameter; a default value may
        /// follow.
        /// </summary>
        public StringParameter(string toParameter, string description, string defaultValue = null) : base(toParameter, description)
        {
            if (defaultValue != null) DefaultValue = defaultValue;
        }

        /// <summary>
        /// The text is the value itself, so there is no conversion.
        /// </summary>
        protected override string StringToValue(string s) { return s; }
        /// <summary>
        /// The text is the value itself, so there is no conversion.
        /// </summary>
        protected override string ValueToString(string v) { return v; }
    }
}
