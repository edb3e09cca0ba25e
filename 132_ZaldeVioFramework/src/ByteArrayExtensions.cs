using System.Linq;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Represents the byte array extensions class.
	/// </summary>
	public static class ByteArrayExtensions {
		private const int TwoBytes = 16;
		private const string HexadecimalFormat = "X2";
		private const int MaxByteValues = 256;

		/// <summary>
		/// Each entry packs the two hex characters of one byte: the first character in the low 16
		/// bits, the second in the high 16 bits. For 0xAB, "AB" gives 'A' + ('B' &lt;&lt; 16).
		/// </summary>
		private static readonly uint[] Lookup = Enumerable.Range(0, MaxByteValues).Select(i => {
			var s = i.ToString(HexadecimalFormat);
			return s[0] + ((uint) s[1] << TwoBytes);
		}).ToArray();

		/// <summary>
		/// Convert a byte array to an hexadecimal string.
		/// </summary>
		/// <param name="bytes">The byte array to convert.</param>
		/// <returns>The hexadecimal string.</returns>
		public static string ToHexadecimalString(this byte[] bytes) {
			if (bytes.Length == 0) {
				return string.Empty;
			}

			// Every byte becomes exactly two uppercase hex characters, so 3 bytes give 6
			// characters.
			var result = new char[bytes.Length * 2];

			for (var i = 0; i < bytes.Length; i++) {
				var val = Lookup[bytes[i]];
				result[2 * i] = (char) val;
				result[2 * i + 1] = (char) (val >> TwoBytes);
			}

			return new string(result);
		}
	}
}
