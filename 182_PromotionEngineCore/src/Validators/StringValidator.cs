/*
 * Validator for free text: both methods accept any value, so no string is ever rejected.
 */
namespace PromotionEngine.Core.Validators
{
    internal class StringValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            // No checking needed
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
