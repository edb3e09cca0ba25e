using System.Globalization;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Represents the decimal extensions class.
	/// </summary>
	public static class DecimalExtension {
		/// <summary>
		/// Formats the output of a decimal instance.
		/// </summary>
		/// <param name="source">The source decimal.</param>
		/// <returns>The input instance formatted as a number with 2 decimal digits.</returns>
		public static string ToN2(this decimal source) {
			// The invariant culture keeps the output independent of the thread culture: 1234.5
			// gives "1,234.50".
			return source.ToString("N2", CultureInfo.InvariantCulture);
		}
	}
}
