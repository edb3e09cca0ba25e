/*
 * Accepts only values that bool.Parse understands, such as "true" or "False". Anything else,
 * including "1" or "yes", becomes a TemplateParameterException naming the parameter. ValidateValue
 * accepts every string.
 */
namespace PromotionEngine.Core.Validators
{
    using System;
    using Exceptions;

    internal class BooleanValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            try
            {
                bool.Parse(val);
            }
            catch (Exception)
            {
                throw new TemplateParameterException(templateParam, 
                    string.Format("Invalid boolean '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
