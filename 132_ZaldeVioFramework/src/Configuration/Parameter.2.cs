/*
 * Typed layer over a parameter whose value is stored as text: Value and DefaultValue convert
 * through StringToValue and ValueToString with the invariant culture. When StringValueChanged
 * receives the old string, both strings are parsed and ValueChanged fires only if the typed values
 * differ. Validation parses the candidate, checks IsValid, then applies the base string check.
 */
using JetBrains.Annotations;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Configuration {
    [Serializable]
    [DataContract]
    public abstract class Parameter<T> : Parameter {
        /// <summary>
        /// Handlers are excluded from binary serialization, so subscribers are not carried along
        /// with the parameter.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ParameterChangedEventArgs<Parameter<T>, T>> ValueChanged;

        protected Parameter(string name, string description)
            : base(name, description) {
        }

        [CanBeNull]
        protected virtual T StringToValue([CanBeNull] string s)
            => string.IsNullOrWhiteSpace(s) ? default(T) : (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);

        [CanBeNull]
        protected virtual string ValueToString([CanBeNull] T v) => Convert.ToString(v, CultureInfo.InvariantCulture);

        [IgnoreDataMember]
        public virtual T Value {
            get { return StringToValue(ValueStringOrDefault); }
            set {
                ValueString = ValueToString(value);
            }
        }

        protected override void StringValueChanged(string oldValueString) {
            // Parsing is skipped entirely when nobody is subscribed.
            if (ValueChanged != null) {
                var oldValue = StringToValue(oldValueString);
                var newValue = Value;
                // String changes that parse to equal values raise no event. For example, "1" and
                // "01" both become 1 for an int.
                if (Equals(oldValue, newValue))
                    return;

                FireValueChanged(new ParameterChangedEventArgs<Parameter<T>, T>() {
                    Parameter = this,
                    OldValue = oldValue,
                    NewValue = newValue
                });
            }
        }

        protected void FireValueChanged(ParameterChangedEventArgs<Parameter<T>, T> args) {
            var eh = ValueChanged;
            eh?.Invoke(this, args);
        }

        [IgnoreDataMember]
        public virtual T DefaultValue {
            get { return StringToValue(DefaultValueString); }
            set { DefaultValueString = ValueToString(value); }
        }

        public override bool IsValidString(string value) {
            try {
                return IsValid(StringToValue(value)) && base.IsValidString(value);
            } catch (FormatException) {
                return false;
            } catch (OverflowException) {
                return false;
            }
        }

        public virtual bool IsValid(T value) {
            // A null or empty AllowedValues list permits any value. Otherwise the value's
            // invariant string form must appear in the list.
            if (AllowedValues != null &&
                AllowedValues.Any() && !AllowedValues.Contains(ValueToString(value)))
                return false;

            return true;
        }
    }
}
