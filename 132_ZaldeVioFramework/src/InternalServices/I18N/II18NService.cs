/*
 * Writable translation store keyed by TranslationKey, with a settable default locale; its reads
 * mirror II18N but use TranslationKey, and GetAllTranslations takes a locale.
 */
namespace ZaldeVio.Framework.InternalServices.I18N
{
    using System.Collections.Generic;
    using System.Diagnostics.Contracts;
    using JetBrains.Annotations;

    public interface II18NService
    {
        string DefaultLocale { get; set; }

        void SetTranslation(TranslationKey key, string translation);

        void SetTranslation(IDictionary<TranslationKey, string> translations);

        string GetTranslation(TranslationKey key);

        IDictionary<TranslationKey, string> GetTranslation(IEnumerable<TranslationKey> keys);

        IDictionary<TranslationKey, string> GetAllTranslations(string locale);
    }
}
