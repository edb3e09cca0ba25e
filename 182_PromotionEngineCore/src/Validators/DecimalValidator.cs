/*
 * Accepts strings that decimal.TryParse reads with NumberStyles.Number and the invariant culture.
 * A sign, thousands commas and a '.' fraction are allowed, as in "-1,234.50", but exponents such
 * as "1e3" are not.
 */
using System.Globalization;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class DecimalValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            if (!ValidateValue(val))
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid decimal '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            decimal result;

            return decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
        }
    }
}
