/*
 * Accepts strings that parse exactly as a 24-hour HHmmss time under the invariant culture. For
 * example, 235959 passes and 240000 fails. Null, empty or unparseable text gives false.
 */
using JaltaNex.Action;
using System;
using System.Globalization;

namespace ActionLib.Validators
{
    class TimeValidator : IValidatable
    {
        public bool validate(string input)
        {
            if (String.IsNullOrEmpty(input)) return false;

            try
            {
                DateTime time = DateTime.ParseExact(input, "HHmmss", CultureInfo.InvariantCulture);
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }
    }
}
