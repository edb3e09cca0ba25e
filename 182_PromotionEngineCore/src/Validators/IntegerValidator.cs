/*
 * Accepts any value that long.TryParse reads, so whole numbers within the 64-bit range pass.
 * Decimals such as "12.0" and out-of-range values fail and raise a TemplateParameterException.
 */
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class IntegerValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            if (ValidateValue(val) == false)
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid integer '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            long result;

            return long.TryParse(val, out result);
        }
    }
}
