namespace ZaldeVio.Framework.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Replacement for string.IsNullOrWhiteSpace() for ReSharper C# 5.0 compatibility.
		/// </summary>
		/// <param name="value">Input string.</param>
		/// <returns>A <see cref="bool"/> indicating the result.</returns>
		public static bool IsNullOrWhiteSpace(this string value)
		{
			// A null receiver returns true instead of throwing, since this is a static call.
			return string.IsNullOrWhiteSpace(value);
		}

		/// <returns>A <see cref="bool"/> indicating the result.</returns>
		public static bool IsNotNullOrWhiteSpace(this string value)
		{
			return !value.IsNullOrWhiteSpace();
		}
	}
}
