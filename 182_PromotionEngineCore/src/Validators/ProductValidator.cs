/*
 * Accepts a single product code that converts to a non-negative base-10 int, so zero passes. Any
 * conversion error is swallowed by the catch-all and leaves valid false. Such errors and negative
 * codes like "-5" are reported as a TemplateParameterException.
 */
using System;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class ProductValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            var valid = false;
            try
            {
                valid = Convert.ToInt32(val, 10) >= 0; // Must be non-negative integer
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch { }
            // ReSharper restore EmptyGeneralCatchClause

            if (!valid)
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid product code '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
