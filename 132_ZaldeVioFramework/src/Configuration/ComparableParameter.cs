using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter whose values can be compared.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ComparableParameter<T> : Parameter<T> where T : struct, IComparable<T>
    {
        private T? _minValue;
        private T? _maxValue;

        protected ComparableParameter(string name, string description) : base(name, description) { }

        #region Properties

        /// <summary>
        /// The minimum value the parameter must have (inclusive).
        /// </summary>
        [DataMember]
        public T? MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                // The first minimum given also becomes the default when no default was set; later
                // changes to the minimum leave it as it is.
                if (DefaultValueString == null && _minValue.HasValue)
                    DefaultValueString = ValueToString(_minValue.Value);
            }
        }

        /// <summary>
        /// The maximum value the parameter must have (inclusive).
        /// </summary>
        [DataMember]
        public T? MaxValue
        {
            get { return _maxValue; }
            // Setting a maximum does not change an existing default, even if that default is above
            // it.
            set { _maxValue = value; }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Determines whether the specified value is valid.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is valid; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsValid(T value)
        {
            // check range
            if (MinValue.HasValue)
            {
                // Both limits are inclusive; a value equal to MinValue or MaxValue passes.
                if (value.CompareTo(MinValue.Value) < 0) return false;
            }
            if (MaxValue.HasValue)
            {
                if (value.CompareTo(MaxValue.Value) > 0) return false;
            }

            // run base test
            return base.IsValid(value);
        }

        #endregion

        #region Clone and string serialization

        public override Parameter Clone()
        {
            var clone = (ComparableParameter<T>) base.Clone();
            // MinValue is copied after the base clone copied the default, so the clone's default
            // is not replaced by the minimum.
            clone.MinValue = MinValue;
            clone.MaxValue = MaxValue;
            return clone;
        }

        #endregion
    }
}
