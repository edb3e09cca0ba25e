/*
 * Attaches a DoubleValidator to a configuration property and records which of Min and Max were
 * set.
 */
using System.Configuration;

namespace Alridex.Utils
{
    public class DoubleValidatorAttribute : ConfigurationValidatorAttribute
    {
        private double _max;
        private bool _maxSet;
        private double _min;
        private bool _minSet;

        /// <summary>
        /// With no named Min or Max, neither bound is set and only the parse check applies.
        /// </summary>
        public DoubleValidatorAttribute()
        {
        }

        public DoubleValidatorAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Assigning Min or Max, even to 0, marks that bound as set.
        /// </summary>
        public double Min
        {
            get { return _min; }
            set
            {
                _min = value;
                _minSet = true;
            }
        }

        public double Max
        {
            get { return _max; }
            set
            {
                _max = value;
                _maxSet = true;
            }
        }

        /// <summary>
        /// Each get returns a new validator built from the current bounds.
        /// </summary>
        public override ConfigurationValidatorBase ValidatorInstance
        {
            get { return new DoubleValidator(_min, _max, _minSet, _maxSet); }
        }
    }
}
