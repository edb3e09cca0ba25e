/*
 * Checks a '|'-separated list in which each entry must be an exact yyyy-MM-dd date. The first bad
 * entry is named in the exception. An empty string or a trailing '|' leaves an empty entry, which
 * fails. ValidateValue accepts everything.
 */
using System;
using System.Globalization;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class DateSetValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            var splits = val.Split('|');
            foreach (var split in splits)
            {
                DateTime date;

                if (DateTime.TryParseExact(split, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) == false)
                {
                    throw new TemplateParameterException(templateParam, string.Format("Invalid date '{0}' for parameter: {1}", split, templateParam.Name));
                }
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
