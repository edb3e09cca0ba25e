using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Plugin.ProductsDb.Globalization
{
    /// <summary>
    /// Model containing different levels of localization identifiers that refine the scope of localization.
    /// </summary>
    public struct Locale
    {
        private const string LocaleSeparator = "_";

        /// <summary>
        /// Initializes a new instance of the <see cref="Locale"/> structure using the language code, country code and variant.
        /// </summary>
        /// <param name="languageCode">The language code.</param>
        /// <param name="countryCode">The country code.</param>
        /// <param name="variant">The locale variant.</param>
        public Locale(string languageCode, string countryCode, string variant)
            : this()
        {
            Variant = variant;
            CountryCode = countryCode;
            LanguageCode = languageCode;
        }

        public string Variant { get; }

        public string CountryCode { get; }

        public string LanguageCode { get; }

        /// <summary>
        /// Parts stop at the first blank one, so a variant without a country is dropped.
        /// </summary>
        private IEnumerable<string> LocaleParts
        {
            get
            {
                return new[] { LanguageCode, CountryCode, Variant }
                    .TakeWhile(part => !string.IsNullOrWhiteSpace(part));
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}",
                "LanguageCode", LanguageCode, "CountryCode", CountryCode, "Variant", Variant);
        }

        /// <summary>
        /// Gets the locale hierarchical levels in a decreasing order of specificity.
        /// </summary>
        /// <remarks>[ "en_US_HOLIDAY", "en_US", "en" ]</remarks>
        public IEnumerable<string> GetLocaleHierarchy()
        {
            // A stack of the parts: reversing it gives the full name, and each pop removes the
            // most specific level.
            var locale = new Stack<string>(LocaleParts);

            while (locale.Count > 0)
            {
                // For en, US, HOLIDAY this yields en_US_HOLIDAY, then en_US, then en; an empty
                // locale yields nothing.
                yield return string.Join(LocaleSeparator, locale.Reverse());

                locale.Pop();
            }
        }
    }
}
