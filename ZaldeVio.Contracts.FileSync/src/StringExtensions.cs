using System.IO;

namespace ZaldeVio.Contracts.FileSync.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// A relative file path is taken under the data folder (the current directory when none); a rooted one stays.
		/// </summary>
		public static string CalculateFullPath(this string filePath, string dataFolder) =>
			Path.GetFullPath(Path.Combine(dataFolder ?? string.Empty, filePath));
	}
}
