/*
 * Accepts a value only if it parses as an ItemSortMethod member name, ignoring case. Enum.TryParse
 * also succeeds for numeric strings, so these are accepted as well.
 */
namespace PromotionEngine.Core.Validators
{
    using System;
    using Exceptions;

    /// <summary>
    /// Validates sort mode parameter.
    /// </summary>
    public class SortModeValidator : IParameterValidator
    {
        public void ValidateParameter(Parameter templateParam, string val)
        {
            if (!ValidateValue(val))
            {
                throw new TemplateParameterException(
                    templateParam, 
                    string.Format("Invalid sort mode '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            ItemSortMethod v;
            return Enum.TryParse(val, true, out v);
        }
    }
}
