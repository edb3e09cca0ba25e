/*
 * Serves media from a zip archive. Entries are extracted into new MemoryStreams. Entries whose
 * uncompressed size is within the limit are also kept as byte arrays in a MemoryCache with a
 * five-minute sliding expiration. Names are tried exactly first, then through a case-insensitive
 * map to the archive's own spelling. Tags are hex MD5 hashes of the content, computed once per
 * requested name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Security.Cryptography;
using Ionic.Zip;
using JetBrains.Annotations;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Microkernel.Utility;
using ZipEntry = Ionic.Zip.ZipEntry;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
	public class ZipFileMediaRepository : IMediaRepository
	{
		private readonly ZipFile _zipFile;
		/// <summary>
		/// Maps any casing of an entry name to one real name; when names differ only by case, such
		/// as "A.png" and "a.png", the fallback reaches only the first one listed.
		/// </summary>
		private readonly Dictionary<string, string> _caseInsensitiveEntryNames;

		private readonly object _extractMutex = new object();
		private readonly MemoryCache _objectCache = new MemoryCache("ZipFileMediaRepositoryCache");
		private readonly ConcurrentDictionary<string, string> _tags = new ConcurrentDictionary<string, string>();

		private static readonly CacheItemPolicy CachePolicy = new CacheItemPolicy { SlidingExpiration = TimeSpan.FromMinutes(5) };

		public ZipFileMediaRepository([NotNull] ZipFile zipFile, [NotNull] string[] localeSegments, long cacheEntrySizeLimit)
		{
			if (zipFile == null)
			{
				throw new ArgumentNullException("zipFile");
			}

			if (localeSegments == null)
			{
				throw new ArgumentNullException("localeSegments");
			}

			if (cacheEntrySizeLimit < 0)
			{
				throw new ArgumentOutOfRangeException("cacheEntrySizeLimit");
			}

			var insentiveComparer = StringComparer.InvariantCultureIgnoreCase;

			_zipFile = zipFile;

			_caseInsensitiveEntryNames = zipFile.EntryFileNames
					.GroupBy(entryFileName => entryFileName, insentiveComparer)
					.ToDictionary(grouping => grouping.Key, grouping => grouping.First(), insentiveComparer);

			LocaleSegments = localeSegments;
			CacheEntrySizeLimit = cacheEntrySizeLimit;
			MediaFileNames = new HashSet<string>(_caseInsensitiveEntryNames.Keys, insentiveComparer);
		}

		public string FileSystemPath => _zipFile.Name;

		public string[] LocaleSegments { get; }

		public ISet<string> MediaFileNames { get; }

		public long CacheEntrySizeLimit { get; }

		public string GetMediaTag(string mediaFileName)
		{
			// GetOrAdd memoizes per requested name, including a null result for a missing entry.
			return _tags.GetOrAdd(mediaFileName, GetHash);
		}

		public Stream ReadMediaAsStream(string mediaFileName)
		{
			// First, try a straight match.
			var stream = ReadMediaFromCacheOrFromZipAsStream(mediaFileName);
			if (stream != null)
			{
				return stream;
			}

			// Second, try a case insensitive match.
			string extended;
			// Falls back to the stored spelling, e.g. "LOGO.PNG" to "logo.png", because exact
			// lookups in the archive are case-sensitive.
			return !_caseInsensitiveEntryNames.TryGetValue(mediaFileName, out extended) ? null : ReadMediaFromCacheOrFromZipAsStream(extended);
		}

		public Media ReadMedia(string mediaFileName)
		{
			var stream = ReadMediaAsStream(mediaFileName);
			// The MIME type comes from the requested name and the length from the extracted
			// stream.
			return stream != null ? new Media(MimeTypeUtils.GetMimeType(mediaFileName), stream.Length, stream) : null;
		}

		public void Dispose()
		{
			_zipFile?.Dispose();
		}

		#region Internal

		private string GetHash(string fileName)
		{
			using (var stream = ReadMediaAsStream(fileName))
			{
				if (stream == null)
				{
					return null;
				}

				using (var hasher = MD5.Create())
				{
					var hash = hasher.ComputeHash(stream);

					return hash.ToHexadecimalString();
				}
			}
		}

		private Stream ReadMediaFromCacheOrFromZipAsStream(string mediaFileName)
		{
			// Use a MemoryStream because caller might not close the underlying Stream and a ZipFileStream may cause ZipFile.Dispose() to block forever waiting for ZipFileStream.Dispose().

			const string keyPrefix = "ZipFileMediaRepository/";

			var key = keyPrefix + mediaFileName;

			// Try to get it from the cache.

			var cachedMedia = (byte[])_objectCache.Get(key);
			if (cachedMedia != null)
			{
				return new MemoryStream(cachedMedia);
			}

			ZipEntry zipEntry = _zipFile[mediaFileName];

			if (zipEntry == null)
			{
				return null;
			}

			// One lock per repository serializes extraction; the cache is checked again inside it
			// so a caller that waited behind an extraction of the same entry reuses its bytes.
			lock (_extractMutex)
			{
				// Try to get it from the cache.

				cachedMedia = (byte[])_objectCache.Get(key);
				if (cachedMedia != null)
				{
					return new MemoryStream(cachedMedia);
				}

				// Extract it from the zip file and add it to the cache.

				var resultStream = new MemoryStream();
				zipEntry.Extract(resultStream);
				// Rewinding lets the caller read from the start after Extract has left the
				// position at the end.
				resultStream.Position = 0;

				if (zipEntry.UncompressedSize <= CacheEntrySizeLimit)
				{
					// ToArray copies the bytes, so the returned stream and the cached array are
					// independent; larger entries are extracted again on each read.
					_objectCache.Set(key, resultStream.ToArray(), CachePolicy);
				}

				return resultStream;
			}
		}

		#endregion
	}
}
