/*
 * Validates a discount written as an unsigned number that may end in '%'. A regex first checks the
 * shape; the number is then parsed with the invariant culture and range-checked. A failure at
 * either stage throws a TemplateParameterException, and ValidateValue accepts everything.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class DiscountValidator : IParameterValidator
    {
        private static readonly Regex Pattern = new Regex(@"^\d+(:?\.\d+)?%?$");
        
        public void ValidateParameter(Parameter templateParam, string val)
        {
            if (!Pattern.IsMatch(val))
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid discount '{0}' for parameter: {1}", val, templateParam.Name));
            }

            var valid = false;
            try
            {
                var isPercentValue = val.EndsWith("%", StringComparison.Ordinal);
                var parseResult =
                    decimal.Parse(
                        isPercentValue ? val.Substring(0, val.Length - 1) : val,
                        CultureInfo.InvariantCulture);

                // Percentages are capped at 100, so "15%" and "100%" pass while "150%" fails; a
                // plain amount such as "12.5" only needs to be zero or more.
                valid = isPercentValue ? parseResult <= 100.00m : parseResult >= 0.00m;
            }
            catch (OverflowException) { }

            if (!valid)
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid discount '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
