/*
 * Rejects null and empty strings, while whitespace-only input still passes.
 */
using JaltaNex.Action;
using System;

namespace ActionLib.Validators
{
    public class NonEmptyValidator : IValidatable
    {
        public bool validate(string input)
        {
            return !(String.IsNullOrEmpty(input));
        }
    }
}
