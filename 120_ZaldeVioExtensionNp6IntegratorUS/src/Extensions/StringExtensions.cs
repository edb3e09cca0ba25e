using System.Linq;

namespace ZaldeVio.Extension.Np6Integrator.USReports.Operations.Extensions
{
	internal static class StringExtensions
	{
		/// <summary>
		/// Maps ENABLED/DISABLED in any case to "true"/"false"; every other value, including null,
		/// is returned unchanged.
		/// </summary>
		internal static string ConvertParamValueToBool(this string value)
		{
			if ("ENABLED".Equals(value, System.StringComparison.InvariantCultureIgnoreCase))
			{
				return "true";
			}

			if ("DISABLED".Equals(value, System.StringComparison.InvariantCultureIgnoreCase))
			{
				return "false";
			}

			return value;
		}

		public static bool IsValidNode(this string node)
		{
			if (string.IsNullOrWhiteSpace(node))
			{
				return false;
			}

			// Prefix match is case-sensitive, so "pos0001" is rejected.
			var prefixes = new[] { "POS", "WAY", "ALRIDEX", "RPS" };

			// A valid node is one of the four prefixes plus exactly four digits, e.g. "ALRIDEX0012";
			// "POS12" or "POS00012" fail the length check.
			if (prefixes.Any(p => node.Length == p.Length + 4 && node.StartsWith(p) && node.Substring(p.Length).All(char.IsDigit)))
			{
				return true;
			}

			return false;
		}
	}
}
