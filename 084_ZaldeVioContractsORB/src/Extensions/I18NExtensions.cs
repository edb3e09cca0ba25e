/*
 * Formats a resource key with string.Format and the ids, looks that key up through II18N, and
 * returns the default when the translation is null or blank.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices.I18N;

namespace ZaldeVio.Contracts.ORB.Extensions 
{
    [Export(typeof(II18N))]
    public static class I18NExtensions 
    {
        public static string GetTranslation(this II18N i18N, string resource, string defaultValue = "", params object[] ids)
        {
            var command = string.Format(resource, ids);
            var translation = i18N.GetTranslation(command);

            return !string.IsNullOrWhiteSpace(translation) ? translation : defaultValue;
        }

        public static string GetTranslationOrDefault(this II18N i18N, string resource, string defaultValue = "", params object[] ids)
        {
            var command = string.Format(resource, ids);
            var translation = i18N.GetTranslation(command);

            // A translation equal to the formatted key also counts as missing. For example,
            // "Pod{0}" with "DT" gives "PodDT", and a lookup that returns "PodDT" yields the
            // default.
            return !string.IsNullOrWhiteSpace(translation) && command != translation ? translation : defaultValue;
        }
    }
}
