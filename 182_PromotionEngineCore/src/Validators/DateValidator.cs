/*
 * Accepts a single date in exact yyyy-MM-dd form using the invariant culture. Values with a time
 * part, other separators or an impossible day of month fail, and ValidateParameter turns that
 * failure into a TemplateParameterException.
 */
namespace PromotionEngine.Core.Validators
{
    using System;
    using System.Globalization;
    using Exceptions;

    internal class DateValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            if (!ValidateValue(val))
            {
                throw new TemplateParameterException(
                    templateParam, 
                    string.Format("Invalid date '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            DateTime date;
            return DateTime.TryParseExact(val, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }
}
