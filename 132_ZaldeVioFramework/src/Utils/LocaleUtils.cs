/*
 * Splits locale strings into segments on "-" or "_" and rebuilds them in one lowercase,
 * underscore-joined form. It can also shorten a locale by dropping trailing segments.
 */
using JetBrains.Annotations;

using System.Linq;

namespace ZaldeVio.Framework.Utils
{
    public static class LocaleUtils
    {
        public static readonly char[] LocaleSeparators = new [] {'-', '_'};

        public static string[] GetLocaleSegments([CanBeNull] this string locale)
        {
            // A null locale gives an empty array. Blank segments are dropped and the rest are
            // trimmed, so " en - US " gives ["en", "US"].
            return (locale ?? string.Empty)
                .Split(LocaleSeparators, System.StringSplitOptions.RemoveEmptyEntries)
                .Where(a => !string.IsNullOrWhiteSpace(a))
                .Select(a => a.Trim())
                .ToArray();
        }

        [NotNull]
        public static string Normalize([NotNull] [ItemNotNull] this string[] localeSegments)
        {
            // Blank and null entries are skipped before joining, so ["EN", "", "gb"] gives
            // "en_gb".
            return string.Join("_", localeSegments.Where(a => !string.IsNullOrWhiteSpace(a)).Select(a => a.Trim())).ToLowerInvariant();
        }

        [NotNull]
        public static string Normalize(string language, string country, string variant)
        {
            // A null or blank country or variant is simply left out: ("de", null, "AT") gives
            // "de_at".
            return Normalize(new[] {language, country, variant});
        }

        [NotNull]
        public static string Normalize([NotNull] string locale)
        {
            return Normalize(GetLocaleSegments(locale));
        }

        [NotNull]
        public static string ReduceHierarchy([NotNull] [ItemNotNull] string[] localeSegments, int level = 1)
        {
            // Negative levels are clamped to 0, which keeps every segment. A level at or above the
            // segment count gives an empty string: "de_DE_x" with level 1 gives "de_de", and with
            // level 3 gives "".
            level = level < 0 ? 0 : level;

            return
                Normalize(
                    localeSegments
                        .Take(localeSegments.Length - level)
                        .ToArray()
                );
        }

        [NotNull]
        public static string ReduceHierarchy([NotNull] string locale, int level = 1)
        {
            return ReduceHierarchy(GetLocaleSegments(locale), level);
        }

        public static LocaleComparer LocaleComparer => LocaleComparer.Instance;
    }
}
