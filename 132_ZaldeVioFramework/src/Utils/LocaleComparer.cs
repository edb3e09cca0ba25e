/*
 * Compares locale strings while ignoring case, whitespace, '_' and '-', so "en-US", "en_us" and
 * "EN US" are all equal. A null counts as equal to any string made only of those separators.
 * Arrays are joined without separators and compared the same way, and both hash methods skip the
 * same characters, so equal inputs hash alike.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Utils
{
	[Serializable]
	public class LocaleComparer : IEqualityComparer<string>, IEqualityComparer<string[]>
	{
		public static LocaleComparer Instance { get; } = new LocaleComparer();

		public bool Equals(string x, string y)
		{
			if (x == null) return IsNullOrWhiteSpaceOrLocaleSeparator(y);
			if (y == null) return IsNullOrWhiteSpaceOrLocaleSeparator(x);

			int leftIndex = 0;
			int rightIndex = 0;

			while (leftIndex < x.Length
				 && rightIndex < y.Length)
			{
				char xchar = x[leftIndex];
				// Skips separators on each side. A side that runs out while skipping leaves its
				// index at the string length, which the checks below rely on.
				while (IsWhiteSpaceOrLocaleSeparator(xchar))
					if (++leftIndex < x.Length)
						xchar = x[leftIndex];
					else
						break;

				char ychar = y[rightIndex];
				while (IsWhiteSpaceOrLocaleSeparator(ychar))
					if (++rightIndex < y.Length)
						ychar = y[rightIndex];
					else
						break;

				// The left side is exhausted, so the strings are equal only if the right side
				// reached its end too; a right index short of the end sits on a real character.
				if (leftIndex == x.Length)
					return rightIndex == y.Length;

				if (rightIndex == y.Length)
					return false;

				if (Char.ToLowerInvariant(xchar) != Char.ToLowerInvariant(ychar))
					return false;

				leftIndex++;
				rightIndex++;
			}

			// The main loop stops when either side runs out, and any remainder must consist of
			// separators alone, as with "en" against "en--".
			while (leftIndex < x.Length)
				if (IsWhiteSpaceOrLocaleSeparator(x[leftIndex]))
					leftIndex++;
				else
					return false;

			while (rightIndex < y.Length)
				if (IsWhiteSpaceOrLocaleSeparator(y[rightIndex]))
					rightIndex++;
				else
					return false;

			return true;
		}

		public int GetHashCode(string @string)
		{
			unchecked {
				if (@string == null)
					return 0;
				int result = 0;
				for (int i = 0; i < @string.Length; i++) {
					char c = @string[i];
					if (! IsWhiteSpaceOrLocaleSeparator(c))
						result = (result * 397) + Char.ToLowerInvariant(c).GetHashCode();
				}
				return result;
			}
		}

		public bool Equals(string[] x, string[] y)
		{
			if (x == null) return IsNullOrWhiteSpaceOrLocaleSeparator(y);
			if (y == null) return IsNullOrWhiteSpaceOrLocaleSeparator(x);

			var empty = String.Empty;
			// Joining means piece boundaries do not matter: {"en","US"} equals {"e","nUS"} and
			// also {"en-US"}.
			return Equals(String.Join(empty, x), String.Join(empty, y));
		}

		public int GetHashCode(string[] strings)
		{
			if (strings == null)
				return 0;
			return GetHashCode(String.Join(String.Empty, strings));
		}

		private static bool IsWhiteSpaceOrLocaleSeparator(char @char) =>
			Char.IsWhiteSpace(@char) || @char == '_' || @char == '-';

		private static bool IsNullOrWhiteSpaceOrLocaleSeparator(string @string)
		{
			if (@string == null) return true;
			for (int i = 0; i < @string.Length; i++)
				if (! IsWhiteSpaceOrLocaleSeparator(@string[i]))
					return false;
			return true;
		}

		private static bool IsNullOrWhiteSpaceOrLocaleSeparator(string[] strings)
		{
			if (strings == null) return true;
			for (int i = 0; i < strings.Length; i++)
				if (! IsNullOrWhiteSpaceOrLocaleSeparator(strings[i]))
					return false;
			return true;
		}
	}
}
