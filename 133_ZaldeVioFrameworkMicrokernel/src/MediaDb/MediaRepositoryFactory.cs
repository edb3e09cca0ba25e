/*
 * Builds the repository for a path: a directory repository for an existing directory, a zip-backed
 * one for an existing file that opens as a zip archive, and null otherwise. The zip repository's
 * cache entry size limit is read once, on first use, from the "MediaDb.CacheEntrySizeLimit" system
 * property, defaulting to 204800 bytes.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using Ionic.Zip;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
	[Export(typeof(IMediaRepositoryFactory))]
	public class MediaRepositoryFactory : IMediaRepositoryFactory
	{
		private readonly Lazy<long> _lazyCacheEntrySizeLimit;

		[Import]
		public ILogger Logger { get; set; } = EmptyLogger.Instance;

		[Import]
		public ISystemProperties SystemProperties { get; set; }

		private const long DefaultCacheEntrySizeLimit = 200 * 1024; // 200KB

		public MediaRepositoryFactory()
		{
			// Lazy keeps the property from being read in the constructor, before composition has
			// set SystemProperties.
			_lazyCacheEntrySizeLimit = new Lazy<long>(GetCacheEntrySizeLimit);
		}

		private long CacheEntrySizeLimit => _lazyCacheEntrySizeLimit.Value;

		public IMediaRepository GetMediaRepository(string path, string locale)
		{
			var localeSegments = LocaleUtils.GetLocaleSegments(locale);

			if (Directory.Exists(path))
			{
				return new DirectoryMediaRepository(path, localeSegments);
			}

			ZipFile zipFile;
			if (TryLoadZipFile(path, out zipFile))
			{
				return new ZipFileMediaRepository(zipFile, localeSegments, CacheEntrySizeLimit);
			}

			return null;
		}

		private static bool TryLoadZipFile(string path, out ZipFile zipFile)
		{
			zipFile = null;

			if (!File.Exists(path))
			{
				return false;
			}

			try
			{
				// Case-sensitive retrieval makes the archive indexer match names exactly, and
				// ZipFileMediaRepository adds its own case-insensitive fallback; any failure while
				// reading the archive returns false.
				zipFile = new ZipFile { CaseSensitiveRetrieval = true };
				zipFile.Initialize(path);
				return true;
			}
			catch
			{
				zipFile = null;
				return false;
			}
		}

		private long GetCacheEntrySizeLimit()
		{
			long value;

			var valueString = SystemProperties.Get<string>("MediaDb.CacheEntrySizeLimit");
			if (string.IsNullOrWhiteSpace(valueString))
			{
				return DefaultCacheEntrySizeLimit;
			}

			// NumberStyles.Any accepts forms such as "204,800" or " 1024 "; zero passes the check
			// below and is returned as is.
			if (!long.TryParse(valueString, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				Logger.WriteDebug($"'{valueString}' is an invalid '{"MediaDb.CacheEntrySizeLimit"}' value. It will default to '{DefaultCacheEntrySizeLimit}'.");
				return DefaultCacheEntrySizeLimit;
			}

			if (value < 0)
			{
				Logger.WriteDebug($"'{"MediaDb.CacheEntrySizeLimit"}' requires a positive value. It will default to '{DefaultCacheEntrySizeLimit}'.");
				return DefaultCacheEntrySizeLimit;
			}

			return value;
		}
	}
}
