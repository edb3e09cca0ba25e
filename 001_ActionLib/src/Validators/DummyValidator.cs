/*
 * Validator that accepts every input, null and empty included.
 */
using JaltaNex.Action;

namespace ActionLib.Validators
{
    public class DummyValidator : IValidatable
    {
        public bool validate(string input)
        {
            return true;
        }
    }
}
