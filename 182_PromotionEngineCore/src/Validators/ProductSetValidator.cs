/*
 * Checks that every '|'-separated entry converts to a base-10 int, as in "10|20". Any conversion
 * error, for example from "10|abc", becomes a TemplateParameterException.
 */
using System;
using System.Linq;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class ProductSetValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            try
            {
                // ToList forces the otherwise lazy conversion to run inside the try.
                val.Split('|').Select(c => Convert.ToInt32(c, 10)).ToList();
            }
            catch (Exception)
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid product set '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
