/*
 * Pairs an alias with a locale as an immutable, data-contract-serializable value. Equality
 * compares the alias exactly and the locale through LocaleComparer.Instance. The hash uses that
 * same comparer, so equal values always hash alike.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.InternalServices.MediaDb
{
    [DataContract]
    [Serializable]
    public struct MediaAlias : IEquatable<MediaAlias>
    {
        /// <summary>
        /// The private setters keep both values read-only to outside code while still letting the
        /// constructor assign them.
        /// </summary>
        [DataMember]
        public string Alias { get; private set; }

        [DataMember]
        public string Locale { get; private set; }

        /// <summary>
        /// The locale comes first in the parameter list even though Alias is declared first.
        /// </summary>
        public MediaAlias(string locale, string alias) : this()
        {
            Alias = alias;
            Locale = locale;
        }

        public bool Equals(MediaAlias other)
        {
            // string.Equals is ordinal and case-sensitive, so only the locale can match loosely.
            // default(MediaAlias) has two nulls and equals any other default.
            return string.Equals(Alias, other.Alias) && LocaleComparer.Instance.Equals(Locale, other.Locale);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj is MediaAlias && Equals((MediaAlias) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Alias != null ? Alias.GetHashCode() : 0)*397) ^
                       (Locale != null ? LocaleComparer.Instance.GetHashCode(Locale) : 0);
            }
        }

        public override string ToString()
        {
            // For example, new MediaAlias("en", "x") yields "Locale: en, Alias: x".
            return string.Format("{0}: {1}, {2}: {3}", nameof(Locale), Locale, nameof(Alias), Alias);
        }

        public static bool operator ==(MediaAlias left, MediaAlias right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MediaAlias left, MediaAlias right)
        {
            return !left.Equals(right);
        }
    }
}
