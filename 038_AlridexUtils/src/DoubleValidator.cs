/*
 * Checks a configuration value against optional inclusive double bounds, logging and then throwing
 * ConfigurationErrorsException when a check fails; DoubleValidatorAttribute creates it with flags
 * that tell which bounds were given.
 */
using System;
using System.Configuration;
using taldero.Module;

namespace Alridex.Utils
{
    public class DoubleValidator : ConfigurationValidatorBase
    {
        private readonly double _max;
        private readonly bool _maxSet;
        private readonly double _min;
        private readonly bool _minSet;
        private readonly talderoModule log = new talderoModule(talderoModule.ModuleCode.Alridex);

        /// <summary>
        /// min and max are ignored unless minSet or maxSet is true, so an unset bound of 0 never
        /// rejects a value.
        /// </summary>
        public DoubleValidator(double min, double max, bool minSet, bool maxSet)
        {
            _min = min;
            _max = max;
            _minSet = minSet;
            _maxSet = maxSet;
        }

        public override bool CanValidate(Type type)
        {
            return type == typeof(double);
        }

        /// <summary>
        /// value is parsed from its string form using the current culture. The bounds are
        /// inclusive: with min 0 and max 1, a value of 1 passes and 1.5 throws the greater-than
        /// message.
        /// </summary>
        public override void Validate(object value)
        {
            double d;
            if (!double.TryParse(value.ToString(), out d))
            {
                var message = string.Format("Configuration value '{0}' could not be converted to a double.", value);
                log.Error(message);
                throw new ConfigurationErrorsException(message);
            }

            if (_minSet && d < _min)
            {
                var message = string.Format("Configuration value {0} is less than the min value {1}.", value, _min);
                log.Error(message);
                throw new ConfigurationErrorsException(message);
            }

            if (_maxSet && d > _max)
            {
                var message = string.Format("Configuration value {0} is greater than the max value {1}.", value, _max);
                log.Error(message);
                throw new ConfigurationErrorsException(message);
            }
        }
    }
}
