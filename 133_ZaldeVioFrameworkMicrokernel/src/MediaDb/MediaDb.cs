/*
 * Keeps media repositories keyed by absolute path and serves media, streams and tags from them by
 * file name or alias and locale. At kernel start it registers every path in the
 * semicolon-separated "MediaRepositories" system property with no locale; at stop it disposes them
 * all. A read first resolves the alias through MediaAliasTable. It then searches for a repository
 * whose locale segments match, dropping trailing segments until one holds the file. Each addition
 * replaces the repository map rather than modifying it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
	/// <summary>
	/// Provides a Media repository abstraction.
	/// </summary>
	[Export(typeof(IMediaDb))]
	[Export(typeof(IResolverProvider))]
	[Export(typeof(IMicrokernelExtension))]
	public class MediaDb : MarshalByRefObject, IMediaDb, IResolverProvider, IMicrokernelExtension, IDisposable
	{
		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IMediaAliasTable MediaAliasTable { get; set; }

		[Import]
		public ISystemProperties SystemProperties { get; set; }

		[Import]
		public IMediaRepositoryFactory RepositoryFactory { get; set; }

		/// <summary>
		/// Serializes the copy-and-swap of _repositories; readers take no lock and see either the
		/// old or the new map.
		/// </summary>
		private readonly object _repositoriesLock = new object();

		/// <summary>
		/// Associates a repository abosolute path with the repository instance.
		/// </summary>
		private volatile Dictionary<string, IMediaRepository> _repositories = new Dictionary<string, IMediaRepository>(StringComparer.InvariantCultureIgnoreCase);

		public MediaDb()
		{
			// Gives Logger a no-op default so logging works even before or without an imported
			// logger.
			Logger = ZaldeVio.Framework.Logging.EmptyLogger.Instance;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void OnMicrokernelStarting()
		{
			var mediaRepositoriesString = SystemProperties.Get<string>("MediaRepositories");
			if (string.IsNullOrWhiteSpace(mediaRepositoriesString))
			{
				return;
			}

			// Empty entries from doubled or trailing semicolons are skipped, and a path that fails
			// to load is passed over without stopping the rest.
			foreach (var mediaRepositoryPath in mediaRepositoriesString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				AddMediaRepository(mediaRepositoryPath, (string)null);
			}
		}

		public void OnMicrokernelStopping()
		{
			Dispose();
		}

		public bool AddMediaRepository(string path, string locale)
		{
			string absolutePath;
			// Returns false for an unresolvable path, a path already registered (compared
			// case-insensitively) or a repository that could not be created; the factory gets the
			// path as passed, while the key is its absolute form.
			if (!TryGetFullPath(path, out absolutePath))
			{
				return false;
			}

			if (_repositories.ContainsKey(absolutePath))
			{
				return false;
			}

			var repository = CreateMediaRepository(path, locale);
			if (repository == null)
			{
				return false;
			}

			AddMediaRepository(absolutePath, repository);

			return true;
		}

		public Stream ReadMediaAsStream(string mediaFileName, string locale)
		{
			return Get(mediaFileName, locale, (repository, resolvedFileName) => repository.ReadMediaAsStream(resolvedFileName));
		}

		public Media ReadMedia(string mediaFileName, string locale)
		{
			return Get(mediaFileName, locale, (repository, resolvedFileName) => repository.ReadMedia(resolvedFileName));
		}

		public string ReadTag(string mediaFileName, string locale)
		{
			return Get(mediaFileName, locale, (repository, resolvedFileName) => repository.GetMediaTag(resolvedFileName));
		}

		public T Resolve<T>(Guid pluginId, string key = null) where T : class
		{
			if (typeof(T) != typeof(IMediaDb))
			{
				return default(T);
			}

			return (T)(object)this;
		}

		public void Dispose()
		{
			// Errors from one repository's Dispose are ignored so the remaining repositories are
			// still disposed.
			_repositories.Values.ForEach(mediaRepository => Utils.IgnoreErrors(r => r.Dispose(), mediaRepository));
			_repositories.Clear();
		}

		private static bool TryGetFullPath(string path, out string result)
		{
			try
			{
				result = Path.GetFullPath(path);
				return true;
			}
			catch
			{
				result = string.Empty;
				return false;
			}
		}

		private void AddMediaRepository(string absolutePath, IMediaRepository repository)
		{
			//
			// Warn about duplicate entries across repositories with the same locale.
			//

			var conflicts = _repositories.Values
				.Where(a => LocaleUtils.LocaleComparer.Equals(a.LocaleSegments, repository.LocaleSegments))
				.SelectMany(a => a.MediaFileNames)
				.Intersect(repository.MediaFileNames, StringComparer.InvariantCultureIgnoreCase);

			// Conflicts are only logged; the new repository is still added, and a lookup then
			// returns whichever matching repository the search meets first.
			foreach (var conflict in conflicts)
			{
				Logger.Write(MicrokernelLogs.MediaNameConflict, new object[] { conflict, string.Join("_", repository.LocaleSegments) });
			}

			//
			// Add repository.
			//

			lock (_repositoriesLock)
			{
				// Copying into a new dictionary and swapping the volatile reference lets lookups
				// enumerate the old map without locks while it is replaced.
				_repositories = new Dictionary<string, IMediaRepository>(_repositories, StringComparer.InvariantCultureIgnoreCase) { { absolutePath, repository } };
			}
		}

		private IMediaRepository FindRepository(string mediaFileName, string locale)
		{
			var localeSegments = LocaleUtils.GetLocaleSegments(locale);

			IMediaRepository repository = null;
			var localeLength = localeSegments.Length;
			// Tries the full segment list, then ever shorter prefixes down to none: for segments
			// [a, b] it tries [a, b], [a], then repositories with no segments, and returns null if
			// none contains the file.
			while (localeLength >= 0)
			{
				var localeSegmentsToMatch = localeSegments.Take(localeLength);
				repository = _repositories
					.Values
					.FirstOrDefault(a =>
						localeSegmentsToMatch.SequenceEqual(a.LocaleSegments, StringComparer.InvariantCultureIgnoreCase) &&
						a.MediaFileNames.Contains(mediaFileName));
				if (repository != null)
				{
					break;
				}

				localeLength--;
			}

			return repository;
		}

		private IMediaRepository CreateMediaRepository(string path, string locale)
		{
			try
			{
				return RepositoryFactory.GetMediaRepository(path, locale);
			}
			catch (Exception exception)
			{
				// A throwing factory is logged and treated like one that returns null.
				Logger.Write(MicrokernelLogs.ErrorLoadingMediaRepository, new object[] { path, exception.Message });
				return null;
			}
		}

		/// <summary>
		/// Returns default(T), null for the shown callers, when no repository holds the resolved
		/// name; the repository receives the resolved name, not the alias.
		/// </summary>
		private T Get<T>(string mediaFileNameOrAlias, string locale, Func<IMediaRepository, string, T> func)
		{
			var mediaAlias = new MediaAlias(locale, mediaFileNameOrAlias);
			var mediaFileName = MediaAliasTable.GetMediaFileName(mediaAlias);
			var repository = FindRepository(mediaFileName, locale);
			if (repository != null)
			{
				return func(repository, mediaFileName);
			}

			return default(T);
		}
	}
}
