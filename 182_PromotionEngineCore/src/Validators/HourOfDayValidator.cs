/*
 * Accepts a 24-hour time of day, with or without seconds, parsed with the invariant culture.
 */
namespace PromotionEngine.Core.Validators
{
    using System;
    using System.Globalization;
    using Exceptions;

    internal class HourOfDayValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            if (!ValidateValue(val))
            {
                throw new TemplateParameterException(
                    templateParam, 
                    string.Format("Invalid hour '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            DateTime date;
            // The form with seconds is tried first and then the shorter one, so "14:30:15" and
            // "14:30" both pass, while "24:00" fails because hours run only from 0 to 23.
            return DateTime.TryParseExact(val, "HH:mm:ss", 
                CultureInfo.InvariantCulture, DateTimeStyles.None, out date) // With seconds
                || DateTime.TryParseExact(val, "HH:mm", 
                CultureInfo.InvariantCulture, DateTimeStyles.None, out date);   // Without seconds
        }
    }
}
