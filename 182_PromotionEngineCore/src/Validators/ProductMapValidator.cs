/*
 * Validates a map of product code pairs written as "a:b" entries joined by '|', for example
 * "100:200|300:400". The regex checks the digit shape, and the parse step then rejects codes too
 * large for int.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Validators
{
    internal class ProductMapValidator : IParameterValidator
    {
        private static readonly Regex Pattern = new Regex(@"^\d+\:\d+(:?\|\d+\:\d+)*$");

        public void ValidateParameter(Parameter templateParam, string val)
        {
            if (!Pattern.IsMatch(val))
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid product map '{0}' for parameter: {1}", val, templateParam.Name));
            }

            var valid = false;
            try
            {
                // ToList forces the lazy Select to run so every pair is parsed; "99999999999:1"
                // passes the regex but overflows here and is rejected.
                val.Split('|')
                    .Select(c => c.Split(':'))
                    .ToList()
                    .ForEach(split => { int.Parse(split[0]); int.Parse(split[1]); });
                valid = true;
            }
            catch (OverflowException) { }

            if (!valid)
            {
                throw new TemplateParameterException(
                    templateParam,
                    string.Format("Invalid product map '{0}' for parameter: {1}", val, templateParam.Name));
            }
        }

        public bool ValidateValue(string val)
        {
            return true;
        }
    }
}
