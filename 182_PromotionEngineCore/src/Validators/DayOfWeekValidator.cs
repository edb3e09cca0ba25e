/*
 * Checks a '|'-separated list of English day names against a fixed set, ignoring case, so
 * "Monday|FRIDAY" passes while "Mon" fails; ValidateValue accepts everything.
 */
namespace PromotionEngine.Core.Validators
{
    using System;
    using System.Linq;
    using Exceptions;

    internal class DayOfWeekValidator : IParameterValidator
    {
        static readonly string[] AllowedValues = new[] 
        { 
            "monday", "tuesday", "wednesday", "thursday", "friday", "saturday", "sunday" 
        };

        public void ValidateParameter(Parameter templateParam, string val)
        {
            // Entries are compared exactly as split, with no trimming, so "monday| friday" fails
            // because of the space.
            var splits = val.Split('|');
            foreach (var split in splits)
            {
                if (!AllowedValues.Contains(split, StringComparer.InvariantCultureIgnoreCase))
                {
                    throw new TemplateParameterException(templateParam, 
                        string.Format("Invalid day of week '{0}' in parameter: {1}", split, templateParam.Name));
                }
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
