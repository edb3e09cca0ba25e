/*
 * Sets the I18N service's default locale from the store profile's Localization settings, then
 * loads every .properties file in the i18n folder under the data folder into one translation table
 * keyed by locale and property key. OnStarting runs these two steps in that order. Each file's
 * locale comes from its file name, not from its contents, and the whole table is passed to the
 * service in a single SetTranslation call.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Plugin.Np6Integrator
{
    /// <summary>
    /// Class that represents a contract to integrate the I18N service.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    public class I18NIntegratorExtension : Np6IntegratorExtensionBase
    {
        [Import]
        internal ISystemProperties SystemProperties = null;

        [Import]
        internal II18NService I18N = null;

        const string I18NFolder = "i18n";
        /// <summary>
        /// Captures a two-character language and an optional country and variant from the text
        /// after an underscore and before the properties extension; a file name with no underscore
        /// cannot match.
        /// </summary>
        static readonly Regex LocaleRegex = new Regex(@".*(?<=_)(?:(?<language>\S{2})(?:(?<country>\S{2})?(?<=[^_]{4})(?<variant>\S+)?)?).properties");

        /// <summary>
        /// Called when the extension is starting. Implement it to define init operations.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // A null instance skips only the locale step; translations are still loaded.
            LoadDefaultLocale(instance);
            LoadTranslationDictionaries();
        }

        void LoadDefaultLocale(INp6IntegratorPlugin instance)
        {
            if (instance == null) return;

            string country = instance.GetStoreProfileConfig("Localization", "CountryId", String.Empty);
            string language = instance.GetStoreProfileConfig("Localization", "Language", string.Empty);

            // combinar country/language
            if (!string.IsNullOrWhiteSpace(language) && !string.IsNullOrWhiteSpace(country))
            {
                // Both values are present, so the language comes first, e.g. "es" and "AR" give
                // "es_AR".
                I18N.DefaultLocale = "{0}_{1}".Fmt(language, country);
            }
            else if (string.IsNullOrWhiteSpace(language) && !string.IsNullOrWhiteSpace(country))
            {
                // Only the country is set, so it is used on its own.
                I18N.DefaultLocale = country;
            }
            else
            {
                // Reached when only the language is set, and also when both are blank; the default
                // locale is then set to the language value as read.
                I18N.DefaultLocale = language;
            }
        }

        /// <summary>
        /// Called when the extension is exiting. Implement it to define shutdown operations.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        void LoadTranslationDictionaries()
        {
            string datapath = Path.Combine(this.SystemProperties.Get(DefaultSystemProperties.DataFolder), I18NFolder);
            // Without the folder, SetTranslation is not called at all.
            if (!Directory.Exists(datapath)) return;

            IEnumerable<string> propfiles = Directory.GetFiles(datapath, "*.properties");
            IDictionary<TranslationKey, string> translations = GetTranslationsFromFiles(propfiles);
            this.I18N.SetTranslation(translations);
        }


        static string ParseLocaleFromPropertiesFileName(string filename)
        {
            Match match = LocaleRegex.Match(filename);

            // An unmatched name gives an empty locale, so that file's entries are still stored,
            // under the empty locale.
            return match.Success ?
                LocaleUtils.Normalize(
                match.Groups["language"].ToString(),
                match.Groups["country"].ToString(),
                match.Groups["variant"].ToString()) : string.Empty;
        }

        static IDictionary<TranslationKey, string> GetTranslationsFromFiles(IEnumerable<string> filepaths)
        {
            var dictionary = new Dictionary<TranslationKey, string>();

            foreach (string file in filepaths)
            {
                string locale = ParseLocaleFromPropertiesFileName(Path.GetFileName(file));
                foreach (var property in JavaPropertiesFileParser.Parse(file))
                {
                    // The indexer assignment lets a later file overwrite an earlier one for the
                    // same locale and key; file order is whatever Directory.GetFiles returns.
                    dictionary[new TranslationKey(locale, property.Key)] = property.Value;
                }
            }
            return dictionary;
        }

    }
}
