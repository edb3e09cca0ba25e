/*
 * Stores a Time configuration value as text, written by Time.ToString and read back by Time.Parse,
 * so text from one should parse with the other.
 */
namespace ZaldeVio.Framework.Configuration
{
    using System;

    [Serializable]
    public class TimeParameter : ComparableParameter<Time>
    {
        public TimeParameter(string name, string description)
            : base(name, description)
        {
        }

        protected override string ValueToString(Time v)
        {
            return v.ToString();
        }

        protected override Time StringToValue(string s)
        {
            return Time.Parse(s);
        }
    }
}
