using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Text
{
    /// <summary>
    /// White space and culture invariant string comparer. 
    /// </summary>
    public class WhiteSpaceCultureInvariantStringComparer : IEqualityComparer<string>
    {
        /// <summary>
        /// The only instance of this kind of string comparer.
        /// </summary>
        public static readonly WhiteSpaceCultureInvariantStringComparer Instance = new WhiteSpaceCultureInvariantStringComparer();

        /// <summary>
        /// Tells whether the two strings are equal. No matter what culture of white spaces and
        /// case sensitiveness apply.
        /// </summary>
        /// <param name="x">String.</param>
        /// <param name="y">String.</param>
        /// <returns>true if the strings are the same; otherwise, false.</returns>
        public bool Equals(string x, string y)
        {
            // Null counts as equal to any null, empty or whitespace-only string, e.g. null equals
            // "  ".
            if (x == null)
            {
                return string.IsNullOrWhiteSpace(y);
            }
            if (y == null)
            {
                return string.IsNullOrWhiteSpace(x);
            }

            int offx = 0, offy = 0;
            // Both indices advance together after each compared non-whitespace pair, so " a b"
            // equals "AB".
            for (; offx < x.Length && offy < y.Length; offx++, offy++)
            {
                // Skip all whitespace in x.
                char c1 = x[offx];
                while (char.IsWhiteSpace(c1) && ++offx < x.Length)
                {
                    c1 = x[offx];
                }

                // Skip all whitespace in y.
                char c2 = y[offy];
                while (char.IsWhiteSpace(c2) && ++offy < y.Length)
                {
                    c2 = y[offy];
                }

                // x consumed while skipping whitespace: equal only if y is also consumed; a
                // remaining y character means y is longer.
                if (offx == x.Length)
                {
                    return offy == y.Length;
                }
                // y ran out but x may still hold only whitespace, which the loops below check.
                if (offy == y.Length)
                {
                    break;
                }

                if (char.ToLowerInvariant(c1) != char.ToLowerInvariant(c2))
                {
                    return false;
                }
            }

            // Check rest of x for whitespace since y ran out.
            while (offx < x.Length)
            {
                if (!char.IsWhiteSpace(x[offx++]))
                {
                    return false;
                }
            }
            // The y tail is scanned as well for symmetry with the x tail.
            for (; offy < y.Length; offy++)
            {
                if (!char.IsWhiteSpace(y[offy]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <param name="string">String to get the hash code.</param>
        /// <returns>Hash code for the string.</returns>
        public int GetHashCode(string @string)
        {
            // Skipping whitespace and lower-casing keep the hash consistent with Equals, e.g. "A
            // b" and "ab" hash alike. A null argument throws, yet Equals treats null like
            // whitespace, so null must not be used as a key.
            int ret = 0;
            for (int i = 0; i < @string.Length; i++)
            {
                char c = @string[i];
                if (char.IsWhiteSpace(c))
                {
                    continue;
                }
                // Overflow wraps silently in the default unchecked context.
                ret = (ret * 397) + char.ToLowerInvariant(c).GetHashCode();
            }
            return ret;
        }
    }
}
