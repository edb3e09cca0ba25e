/*
 * A single, non-inherited attribute per field records a validator type that reflection code can
 * read back, and the constructor accepts any Type, including null.
 */
using System;

namespace PromotionEngine.Core
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    sealed class ParameterValidatorAttribute : Attribute
    {
        public ParameterValidatorAttribute(Type validatorType)
        {
            _validatorType = validatorType;
        }

        public Type ValidatorType
        {
            get
            {
                return _validatorType;
            }
        }

        private readonly Type _validatorType;
    }
}
