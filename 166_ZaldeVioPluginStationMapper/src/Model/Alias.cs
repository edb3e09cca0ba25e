using System;
using System.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.StationMapper.Model
{
    /// <summary>
    ///     Represents a human friendly name.
    /// </summary>
    public sealed class Alias
    {
        private readonly string _alias;

        /// <summary>
        ///     Create a new alias from a string value.
        /// </summary>
        /// <param name="alias">The alias value as a string.</param>
        public Alias(string alias)
        {
            if (string.IsNullOrWhiteSpace(alias)) throw new ArgumentException("Invalid alias: {0}.".Fmt(alias), "alias");

            // Surrounding whitespace is dropped before validation, so " ab-1 " becomes "ab-1" and
            // equals an alias built from "ab-1".
            var trimmed = alias.Trim();

            // Only letters, digits, '-' and '_' pass; any inner space or dot throws, reporting the
            // untrimmed input.
            if (!trimmed.All(IsValid)) throw new ArgumentException("Invalid alias: {0}.".Fmt(alias), "alias");

            _alias = trimmed;
        }

        private static bool IsValid(char arg)
        {
            return char.IsLetterOrDigit(arg) || '-' == arg || '_' == arg;
        }

        /// <summary>
        ///     Implicit conversion from <see cref="string" />.
        /// </summary>
        /// <param name="alias">A string value.</param>
        /// <returns>A new <see cref="Alias" /> representing the given string value.</returns>
        public static implicit operator Alias(string alias)
        {
            return new Alias(alias);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return _alias;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj is Alias && Equals((Alias) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashing must ignore case exactly as Equals does, otherwise "Ab" and "AB" would be
            // equal but land in different hash buckets.
            return _alias == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(_alias);
        }

        private bool Equals(Alias other)
        {
            return string.Equals(_alias, other._alias, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
