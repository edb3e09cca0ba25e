/*
 * Holds one locale's key-to-text pairs. Reading a missing key returns the key itself, so
 * untranslated text shows its key instead of failing.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.Microkernel.I18N
{
    public class TranslationDictionary
    {
        public string Locale { get; set; }
        public IDictionary<string, string> Dictionary { get; set; }

        public string this[string key]
        {
            get
            {
                string translation;
                return Dictionary.TryGetValue(key, out translation)
                    ? translation
                    : key;
            }
            set
            {
                // Blank keys or texts are discarded, so a blank write leaves any existing entry
                // unchanged.
                if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(value))
                    return;
                Dictionary[key] = value;
            }
        }

        public TranslationDictionary()
            : this(string.Empty)
        { }

        public TranslationDictionary(string locale)
        {
            Locale = LocaleUtils.Normalize(locale);
            Dictionary = new Dictionary<string, string>();
        }
    }
}
