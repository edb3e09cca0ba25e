/*
 * Accepts nonempty strings of ASCII digits of any length, while signs, spaces and decimal points
 * fail.
 */
using JaltaNex.Action;
using System;

namespace ActionLib.Validators
{
    public class NumericValidator : IValidatable
    {
        public bool validate(string input)
        {
            if (String.IsNullOrEmpty(input)) return false;

            foreach(char c in input)
            {
                if (c < '0' || c > '9') return false;
            }
            return true;
        }
    }
}
