/*
 * Accepts a strictly positive whole number within the 64-bit range, so "0" and "-3" are rejected;
 * the exception message calls the value an invalid integer.
 */
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class PromotionValidator : IParameterValidator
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
            return long.TryParse(val, out result) && result > 0;
        }
    }
}
