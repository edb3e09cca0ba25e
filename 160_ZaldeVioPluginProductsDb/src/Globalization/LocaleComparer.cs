/*
 * Treats two strings as equal when they match after whitespace, underscores and hyphens are
 * dropped and case is ignored. GetHashCode hashes the same reduced form, so strings that compare
 * equal also share a hash code, which dictionaries and hash sets rely on. A null string equals any
 * string made only of those characters, and both hash to 0.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.ProductsDb.Globalization
{
    /// <example>
    /// Comparer used to compare locales that are considered equivalent when
    /// the spaces, symbols and case are ignored.
    /// For the purpose of the product database, the locales "ENUS_CA ", " enus_ca"
    /// are considered to be the same.
    /// </example>
    public class LocaleComparer : IEqualityComparer<string>
    {
        /// <summary>
        /// The comparer holds no state, so one shared instance serves every caller.
        /// </summary>
        public static readonly LocaleComparer Instance = new LocaleComparer();

        public bool Equals(string x, string y)
        {
            if (x == null)
            {
                return IsNullOrWhiteSpaceOrLocaleSeparator(y);
            }

            if (y == null)
            {
                return IsNullOrWhiteSpaceOrLocaleSeparator(x);
            }

            // i and j advance separately, because skipped characters can sit at different
            // positions in each string.
            int i = 0;
            int j = 0;

            while ((i < x.Length) && (j < y.Length))
            {
                char xChar = x[i];
                char yChar = y[j];

                // The condition also reloads xChar, so once the loop ends xChar holds the next
                // significant character of x.
                while ((i < x.Length) && IsWhiteSpaceOrLocaleSeparator(xChar = x[i]))
                {
                    i++;
                }

                while ((j < y.Length) && IsWhiteSpaceOrLocaleSeparator(yChar = y[j]))
                {
                    j++;
                }

                // If only one string is used up, the loop breaks and the trailing loop for the
                // other string finds its remaining significant character and returns false.
                if ((i == x.Length) || (j == y.Length))
                {
                    // One string has ran out of any non blank characters

                    if ((i == x.Length) && (j == y.Length))
                    {
                        // Both strings have ran out

                        return true;
                    }

                    break;
                }

                // Example: for "en_us" and "EN-US", e matches E and n matches N, then _ and - are
                // skipped, u matches U, s matches S, and both strings end together, so the result
                // is true.
                if (char.ToLowerInvariant(xChar) == char.ToLowerInvariant(yChar))
                {
                    // Not relevant the case of the char, they match, continue with the next char

                    i++;
                    j++;

                    continue;
                }

                return false;
            }

            // This is reached when the outer loop stops on an exhausted index. For "en" against
            // "en_", y still holds '_', which is skipped, so the result is true.
            while (i < x.Length)
            {
                if (!IsWhiteSpaceOrLocaleSeparator(x[i]))
                {
                    return false;
                }

                i++;
            }

            while (j < y.Length)
            {
                if (!IsWhiteSpaceOrLocaleSeparator(y[j]))
                {
                    return false;
                }

                j++;
            }

            return true;
        }

        public int GetHashCode(string @string)
        {
            if (@string == null)
            {
                return 0;
            }

            int hash = 0;

            for (int index = 0; index < @string.Length; index++)
            {
                char item = @string[index];

                if (IsWhiteSpaceOrLocaleSeparator(item))
                {
                    continue;
                }

                // Multiplying by 397 makes character order affect the hash, so "ne" and "en"
                // usually hash differently. The filtering and lowering match Equals.
                hash = hash * 397 + char.ToLowerInvariant(item).GetHashCode();
            }

            return hash;
        }

        private static bool IsWhiteSpaceOrLocaleSeparator(char @char)
        {
            // The hyphen counts as a separator, so "en-US" and "en_US" compare equal.
            return char.IsWhiteSpace(@char) || '_' == @char || '-' == @char;
        }

        /// <summary>
        /// This handles comparisons where one side is null, so null, "" and " _ " all equal each
        /// other.
        /// </summary>
        private static bool IsNullOrWhiteSpaceOrLocaleSeparator(string @string)
        {
            if (@string == null)
            {
                return true;
            }

            for (int i = 0; i < @string.Length; i++)
            {
                if (!IsWhiteSpaceOrLocaleSeparator(@string[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
