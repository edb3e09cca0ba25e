using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZaldeVio.Plugin.Np6Integrator
{
	public class JavaPropertiesFileParser
	{
		/// <summary>
		/// The key is the first run of characters that are not ':', '=' or whitespace, and the
		/// value is everything after the separator, with trailing spaces kept. A line with neither
		/// separator does not match.
		/// </summary>
		private static readonly Regex KeyValueRegex = new Regex(@"(?<key>[^:=\s]+)\s*[:=]\s*(?<value>.*)");
		private static readonly Regex UnicodeRegex = new Regex(@"\\u(?<value>[a-fA-F0-9]{4})");

		public static IDictionary<string, string> Parse(IEnumerable<string> lines)
		{
			// An unmatched entry comes back with a null key and is filtered out before grouping.
			// GroupBy keeps input order, so Last picks the latest duplicate.
			return
				(from c in JoinSpannedLines(lines.Select(c => c.TrimStart()).Where(IsNotIgnoredLine))
					select ParsePropertiesEntry(c))
					.Where(c => c.Key != null)
					.GroupBy(c => c.Key)
					.Select(c => c.Last())
					.Select(c => new KeyValuePair<string, string>(DecodeUnicodeString(c.Key), DecodeUnicodeString(c.Value)))
					.ToDictionary(c => c.Key, c => c.Value);
		}

		public static IDictionary<string, string> Parse(string filepath)
		{
			// A missing file gives an empty dictionary instead of an exception.
			if (!File.Exists(filepath))
				return new Dictionary<string, string>();

			return Parse(File.ReadAllLines(filepath));
		}

		internal static bool IsIgnoredLine(string line)
		{
			return String.IsNullOrWhiteSpace(line) ||
				line.StartsWith("#") ||
				line.StartsWith("!") ||
				line.StartsWith("\0");
		}

		internal static bool IsNotIgnoredLine(string line)
		{
			return !IsIgnoredLine(line);
		}

		internal static IEnumerable<string> JoinSpannedLines(IEnumerable<string> lines)
		{
			var buffer = new List<string>();
			foreach (var line in lines)
			{
				// Only one trailing backslash is removed. Parse has already left-trimmed the next
				// line, so "a=1\" followed by "  2" becomes "a=12".
				var lineEndsWithContinuationSlash = line.EndsWith(@"\");
				buffer.Add(lineEndsWithContinuationSlash ? line.Substring(0, line.Length - 1) : line);

				if (lineEndsWithContinuationSlash)
					continue;

				yield return buffer.Count > 1 ? String.Join(String.Empty, buffer) : buffer[0];
				buffer.Clear();
			}

			// Text that ends in a continuation is still returned as a final entry.
			if (buffer.Count > 0)
				yield return String.Join(String.Empty, buffer);
		}

		internal static KeyValuePair<string, string> ParsePropertiesEntry(string entry)
		{
			var result = KeyValueRegex.Match(entry);
			return result.Success ? new KeyValuePair<string, string>(result.Groups["key"].ToString(), result.Groups["value"].ToString()) : new KeyValuePair<string, string>();
		}

		internal static string DecodeUnicodeString(string encoded)
		{
			return UnicodeRegex.Replace(encoded,
				match => ((char)Int32.Parse(match.Groups["value"].Value, NumberStyles.HexNumber)).ToString(CultureInfo.InvariantCulture));
		}
	}
}
