using System;

namespace ZaldeVio.Framework.InternalServices.I18N
{
    /// <summary>
    /// A translation's key within one locale; two keys are equal when locale and key are.
    /// </summary>
    [Serializable]
    public sealed class TranslationKey : IEquatable<TranslationKey>
    {
        public TranslationKey(string locale, string key)
        {
            Locale = locale;
            Key = key;
        }

        public string Locale { get; private set; }
        public string Key { get; private set; }

        public bool Equals(TranslationKey other)
        {
            return other != null && string.Equals(Locale, other.Locale) && string.Equals(Key, other.Key);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TranslationKey);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Locale != null ? Locale.GetHashCode() : 0) * 397) ^ (Key != null ? Key.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return Locale + ":" + Key;
        }
    }
}
