using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// Describes a parameter in an <see cref="Section"/>. It's value is stored as a string.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class Parameter : IEquatable<Parameter>
    {
        private string _defaultValueString;
        private string _valueString;

        /// <summary>
        /// Name and description must not be null, since equality and hashing read both.
        /// </summary>
        protected Parameter(string name, string description)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (description == null) throw new ArgumentNullException("description");
            Name = name;
            Description = description;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the name of the parameter (the key with which it can be referenced).
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the parameter's description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the parameter's default value (as a string).
        /// </summary>
        [DataMember]
        public string DefaultValueString
        {
            get { return _defaultValueString; }
            set
            {
                // A null default is allowed and means "no default"; any other default must pass
                // IsValidString, which subclasses may narrow.
                if (value != null && !IsValidString(value))
                {
                    throw new Exceptions.InvalidParameterValueException(
                        "Invalid default value '{0}' for parameter '{1}'".Fmt(value, Name));
                }
                _defaultValueString = value;
            }
        }

        /// <summary>
        /// Gets or sets the parameter's string representation (see <see cref="ValueStringOrDefault"/>).
        /// </summary>
        /// <seealso cref="ValueStringOrDefault"/>
        [DataMember]
        public string ValueString
        {
            get { return _valueString; }
            set
            {
                // Setting the same string again returns early, so no validation is run and no
                // change callback fires.
                if (_valueString == value) return;
                if (value != null && !IsValidString(value))
                    throw new Exceptions.InvalidParameterValueException("Invalid value '{0}' for parameter '{1}'".Fmt(value, Name));
                // The old value is taken with its default applied, so clearing an explicit value
                // compares against the default.
                var oldValueString = ValueStringOrDefault;
                _valueString = value;
                StringValueChanged(oldValueString);
            }
        }

        /// <summary>
        /// Gets the string representation of the parameter (if specified), otherwise the <see cref="DefaultValueString"/>.
        /// </summary>
        public string ValueStringOrDefault => ValueString ?? DefaultValueString;

        /// <summary>
        /// Gets or sets all allowed string representations the parameter can be set to.
        /// </summary>
        /// <value>
        /// The allowed values. The default value is <see langword="null" />.
        /// </value>
        [DataMember]
        public IEnumerable<string> AllowedValues { get; set; }

        [DataMember]
        public LegacyLocation LegacyLocation { get; set; }

        #endregion

        /// <summary>
        /// Called after every real change of ValueString with the previous effective string, which
        /// uses the default when ValueString was null.
        /// </summary>
        protected abstract void StringValueChanged(string oldValueString);

        #region Validation

        /// <summary>
        /// Determines whether the specified value is valid (i.e., if it is in the <see cref="AllowedValues"/> collection).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<see langword="true"/> if the specified value is valid; otherwise, <see langword="false"/>.
        /// </returns>
        public virtual bool IsValidString(string value)
        {
            // A null or empty AllowedValues list means any string is accepted.
            if (AllowedValues == null || !AllowedValues.Any()) return true;
            return AllowedValues.Contains(value);
        }

        #endregion

        /// <summary>
        /// Returns true only when the new context changed the value seen from outside; the base
        /// parameter ignores the context.
        /// </summary>
        internal virtual bool SetConfigurationContext([NotNull] ConfigurationContext configurationContext) { return false; }

        #region Clone and String serialization

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public virtual Parameter Clone()
        {
            // Every concrete subclass must have a public constructor taking (name, description),
            // or cloning fails.
            var clone = (Parameter)GetType().GetConstructor(new[] { typeof(string), typeof(string) })
                                            .Invoke(new object[] { Name, Description });
            // The default is copied before the value so the value check runs against the copied
            // default, while AllowedValues is still null on the clone and every string passes.
            clone.DefaultValueString = DefaultValueString;
            clone.ValueString = ValueString;
            // The allowed-values sequence is shared between clone and original, not copied.
            clone.AllowedValues = AllowedValues;
            return clone;
        }

        #endregion

        public override string ToString() { return "{0}: {1}".Fmt(Name, ValueString); }

        #region Equality & comparison stuff

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;
            return Equals((Parameter) obj);
        }

        /// <summary>
        /// Equality ignores the default and allowed values and compares only the name, description
        /// and explicit value.
        /// </summary>
        public bool Equals(Parameter other)
        {
            if (other == null) return false;
            return
                Name == other.Name &&
                Description == other.Description &&
                ValueString == other.ValueString;
        }

        public override int GetHashCode()
        {
            var hash =
                GetType().Name.GetHashCode() ^
                Name.GetHashCode() ^
                Description.GetHashCode();
            // A null ValueString adds nothing to the hash, matching equality where two nulls are
            // equal.
            if (ValueString != null) hash ^= ValueString.GetHashCode();
            return hash;
        }

        #endregion
    }
}
