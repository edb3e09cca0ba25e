/*
 * Converts a DaysOfWeek flag set to and from its configuration string form.
 */
namespace ZaldeVio.Framework.Configuration
{
    using System;

    [Serializable]
    public class DaysOfWeekParameter : Parameter<DaysOfWeek>
    {
        public DaysOfWeekParameter(string name, string description)
            : base(name, description)
        {
        }

        protected override DaysOfWeek StringToValue(string s)
        {
            DaysOfWeek dayOfWeek;
            // Comma-separated names parse to their sum, so "Monday, Friday" gives 17; text that
            // fails to parse leaves the out value at 0, which is returned.
            Enum.TryParse(s, out dayOfWeek);
            return dayOfWeek;
        }

        protected override string ValueToString(DaysOfWeek dayOfWeek)
        {
            // The F format writes 17 back as "Monday, Friday" and 127 as "All", which parse again
            // to the same numbers.
            return dayOfWeek.ToString("F");
        }
    }
}
