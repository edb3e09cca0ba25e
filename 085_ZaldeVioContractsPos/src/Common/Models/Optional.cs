using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Models
{
    /// <summary>
    /// The <see cref="Optional{T}"/> allows you to use a value-type as an optional argument for
    /// server calls and distinguish between a value that wasn't set and a value of its default
    /// value. (e.g. a null string is different from a string that wasn't specified in a call.)
    /// </summary>
    [DataContract]
    public struct Optional<T>
    {
        /// <summary>
        /// Both fields are data members so that the set flag crosses the service boundary along
        /// with the value.
        /// </summary>
        [DataMember]
        private bool _wasSet;
        [DataMember]
        private T _value;

        private bool Equals(Optional<T> other)
        {
            // Two instances are equal only if both the flag and the value match, so an unset value
            // never equals a set default.
            return _wasSet == other._wasSet && EqualityComparer<T>.Default.Equals(_value, other._value);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is Optional<T> && Equals((Optional<T>)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 spreads the flag's hash before it is combined with the
                // value's hash.
                return _wasSet.GetHashCode() * 397 ^ EqualityComparer<T>.Default.GetHashCode(_value);
            }
        }

        public Optional(T value)
        {
            _wasSet = true;
            _value = value;
        }

        /// <summary>
        /// Marked as a data member even though it has only a getter; the state itself travels in
        /// the private fields.
        /// </summary>
        [DataMember]
        public bool WasSet
        {
            get { return _wasSet; }
        }

        public T Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Returns the instance to the unset state and drops the stored value.
        /// </summary>
        public void Clear()
        {
            _wasSet = false;
            _value = default(T);
        }

        /// <summary>
        /// Any plain value converts implicitly, and the result always counts as set, even for null
        /// or default.
        /// </summary>
        public static implicit operator Optional<T>(T value)
        {
            return new Optional<T>(value);
        }

        /// <summary>
        /// The conversion does not check WasSet; an unset instance yields default(T).
        /// </summary>
        public static explicit operator T(Optional<T> value)
        {
            return value.Value;
        }

        /// <summary>
        /// An unset instance never equals any value, including default(T).
        /// </summary>
        public static bool operator ==(Optional<T> x, T y)
        {
            if (!x.WasSet)
            {
                return false;
            }

            return EqualityComparer<T>.Default.Equals(x.Value, y);
        }

        public static bool operator !=(Optional<T> x, T y)
        {
            return !(x == y);
        }
    }
}
