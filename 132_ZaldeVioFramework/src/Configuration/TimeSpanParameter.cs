/*
 * Reads a TimeSpan configuration value from text; writing it back uses the inherited
 * ValueToString.
 */
namespace ZaldeVio.Framework.Configuration
{
    using System;
    using System.Globalization;

    [Serializable]
    public class TimeSpanParameter : ComparableParameter<TimeSpan>
    {
        public TimeSpanParameter(string name, string description)
            : base(name, description)
        {
        }

        protected override TimeSpan StringToValue(string s)
        {
            // Null, empty or blank text gives TimeSpan.Zero; "1.02:30:00" parses as 1 day 2.5
            // hours whatever the machine culture.
            return string.IsNullOrWhiteSpace(s) ? default(TimeSpan) : TimeSpan.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
