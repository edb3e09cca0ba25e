/*
 * Accepts a price either as a decimal amount or as a percentage ending in '%', parsed with the
 * invariant culture. Format and overflow errors are caught and reported as a
 * TemplateParameterException. ValidateValue accepts everything.
 */
using System;
using System.Globalization;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class PriceValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            var valid = false;
            try
            {
                if (val.EndsWith("%", StringComparison.Ordinal))
                {
                    // A percentage must start with a digit, so "-5%" or a lone "%" is rejected,
                    // while a plain amount such as "-5" still parses.
                    if (!Char.IsDigit(val[0]))
                        throw new FormatException("character before % must be a digit");

                    decimal.Parse(val.Substring(0, val.Length - 1), CultureInfo.InvariantCulture);
                }
                else
                    decimal.Parse(val, CultureInfo.InvariantCulture);
                valid = true;
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            if (!valid)
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid price '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
