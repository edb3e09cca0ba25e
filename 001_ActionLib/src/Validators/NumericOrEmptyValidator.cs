/*
 * Accepts null, empty, or any text Int32.TryParse reads, so "-5" passes but overflowing numbers
 * fail.
 */
using JaltaNex.Action;
using System;

namespace ActionLib.Validators
{
    public class NumericOrEmptyValidator : IValidatable
    {

        public bool validate(string input)
        {
            if (String.IsNullOrEmpty(input)) return true;

            int value;
            return Int32.TryParse(input, out value);
        }
    }
}
