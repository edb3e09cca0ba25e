/*
 * Accepts only strings that parse exactly as a real calendar day in yyyyMMdd form under the
 * invariant culture. Any parse failure gives false.
 */
using JaltaNex.Action;
using System;
using System.Globalization;

namespace ActionLib.Validators
{
    class DateValidator : IValidatable
    {
     
        public bool validate(string input)
        {
            if (input == null) return false;
            // Text shorter than eight characters cannot match the format, so it fails before
            // parsing.
            if (input.Length < 8) return false;

            try
            {

                DateTime date = DateTime.ParseExact(input, "yyyyMMdd", CultureInfo.InvariantCulture);
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }
    }
}
