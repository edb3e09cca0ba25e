/*
 * Keeps a locale-aware map from media aliases to media file names, loaded once from persistence
 * and saved back whole after every change. On first use, the stored MediaAliasTable is flattened
 * into a pair of dictionaries: one with default key equality, one with case-insensitive alias
 * equality. Reads take the read lock. Writes take an upgradeable read lock and enter the write
 * lock only when a value actually changes. A write then re-nests the default-equality dictionary
 * by locale and stores it under MediaAliasTable.Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Threading;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
	[Export(typeof(IMediaAliasTable))]
	[Export(typeof(IResolverProvider))]
	public class PersistedMediaAliasTable : MarshalByRefObject, IMediaAliasTable, IResolverProvider, IDisposable
	{
		/// <summary>
		/// Deferred so that persistence is first read on first access, after the Persistence import
		/// has been set.
		/// </summary>
		private readonly Lazy<AliasLookup> _lazyAliasLookup;
		private readonly ReaderWriterLockSlim _readerWriterLockSlim = new ReaderWriterLockSlim();

		public PersistedMediaAliasTable()
		{
			_lazyAliasLookup = new Lazy<AliasLookup>(GetAliasLookup);
		}

		[Import]
		public IPersistence Persistence { get; set; }

		private AliasLookup Aliases
		{
			get { return _lazyAliasLookup.Value; }
		}

		public override object InitializeLifetimeService() { return null; }

		public void SetMediaAlias(MediaAlias mediaAlias, string mediaFileName)
		{
			if (mediaFileName == null) throw new ArgumentNullException("mediaFileName");
			if (string.IsNullOrWhiteSpace(mediaFileName))
			{
				throw new ArgumentException(@"{0} cannot consist exclusively of white-space characters.".Fmt("mediaFileName"), "mediaFileName");
			}

			if (string.IsNullOrWhiteSpace(mediaAlias.Alias))
			{
				throw new ArgumentException(@"{0} of provided {1} cannot be null or consist exclusively of white-space characters.".Fmt("Alias", "mediaAlias"), "mediaAlias");
			}

			// Read outside the lock, so the lazy load may run here before any locking.
			var aliasLookup = Aliases;

			// The upgradeable lock lets this method check first and then upgrade, so unchanged
			// aliases never block readers.
			using (_readerWriterLockSlim.WithUpgradeableReadLock())
			{
				string current;
				if (!aliasLookup.TryGetValue(mediaAlias, out current))
				{
					// Not found in lookup.
					using (_readerWriterLockSlim.WithWriteLock())
					{
						// Update cache and persist.
						aliasLookup[mediaAlias] = mediaFileName;
						// Persists only First; Second is rebuilt from it on the next load.
						Store(aliasLookup.First);
						return;
					}
				}

				// Unchanged mapping: no write lock and no store.
				if (string.Equals(current, mediaFileName))
				{
					// Entry in lookup pertains to same mediaFileName.
					// No need to do anything.
					return;
				}

				using (_readerWriterLockSlim.WithWriteLock())
				{
					// Entry in lookup pertains to different mediaFileName.
					// Update cache and persist.
					aliasLookup[mediaAlias] = mediaFileName;
					Store(aliasLookup.First);
				}
			}
		}

		public void SetMediaAlias(IDictionary<MediaAlias, string> aliases)
		{
			if (aliases == null) throw new ArgumentNullException("aliases");

			// Validate args to make sure stuff is legit.
			foreach (var alias in aliases)
			{
				if (string.IsNullOrWhiteSpace(alias.Value))
				{
					throw new ArgumentException(@"{0} cannot contain null or white-space values.".Fmt("aliases"), "aliases");
				}

				if (string.IsNullOrWhiteSpace(alias.Key.Alias))
				{
					throw new ArgumentException(@"{0} cannot contain a {1} whose {2} is null or whitespace.".Fmt("aliases", "MediaAlias", "Alias"), "aliases");
				}
			}

			// The write lock is taken at most once, on the first alias that changes, and held
			// until every alias is applied.
			var aliasLookup = Aliases;
			WriteLock? writeLock = null;

			using (_readerWriterLockSlim.WithUpgradeableReadLock())
			{
				try
				{
					foreach (var alias in aliases)
					{
						string current;
						if (!aliasLookup.TryGetValue(alias.Key, out current))
						{
							// Not found in lookup.
							if (!writeLock.HasValue)
							{
								writeLock = _readerWriterLockSlim.WithWriteLock();
							}

							aliasLookup[alias.Key] = alias.Value;
							continue;
						}

						if (string.Equals(current, alias.Value))
						{
							// Entry in lookup pertains to same mediaFileName.
							continue;
						}

						// Entry in lookup pertains to different mediaFileName.
						if (!writeLock.HasValue)
						{
							writeLock = _readerWriterLockSlim.WithWriteLock();
						}

						aliasLookup[alias.Key] = alias.Value;
					}

					// One store covers the whole batch, and a batch with no changes stores
					// nothing.
					if (writeLock.HasValue)
					{
						Store(aliasLookup.First);
					}
				}
				finally
				{
					if (writeLock.HasValue)
					{
						// Runs even if applying or storing throws, so the write lock is always
						// released.
						writeLock.Value.Dispose();
					}
				}
			}
		}

		public string GetMediaFileName(MediaAlias mediaAlias)
		{
			using (_readerWriterLockSlim.WithReadLock())
			{
				var aliasLookup = Aliases;
				// An unknown alias falls back to the alias text itself.
				return aliasLookup[mediaAlias];
			}
		}

		public IDictionary<MediaAlias, string> GetMediaFileNames(IEnumerable<MediaAlias> aliases)
		{
			using (_readerWriterLockSlim.WithReadLock())
			{
				// Distinct stops ToDictionary from throwing on repeated aliases.
				return aliases.NullAsEmpty()
					.Distinct()
					.ToDictionary(mediaAlias => mediaAlias, mediaAlias => Aliases[mediaAlias]);
			}
		}

		public IDictionary<MediaAlias, string> GetAllMediaFileNames()
		{
			using (_readerWriterLockSlim.WithReadLock())
			{
				var aliasLookup = Aliases;
				// Returns a copy of First only, so callers cannot change the cache.
				return aliasLookup.First.ToDictionary(pair => pair.Key, pair => pair.Value);
			}
		}

		public T Resolve<T>(Guid pluginId, string key = null) where T : class
		{
			// We want to allow MediaAliasTable instances to resolve this singleton.
			if (typeof(T) != typeof(IMediaAliasTable)) return default(T);
			// For any other T the result is null, so other resolvers can answer.
			return this as T;
		}

		public void Dispose()
		{
			_readerWriterLockSlim.Dispose();
		}

		/// <summary>
		/// First uses default key equality and Second uses case-insensitive alias equality. Every
		/// write goes to both, so a key that misses in First can still match in Second.
		/// </summary>
		private struct AliasLookup
		{
			public AliasLookup(
				IDictionary<MediaAlias, string> first,
				IDictionary<MediaAlias, string> second)
			{
				First = first;
				Second = second;
			}

			public IDictionary<MediaAlias, string> First { get; }

			private IDictionary<MediaAlias, string> Second { get; }

			public string this[MediaAlias mediaAlias]
			{
				get
				{
					string value;
					if (!TryGetValue(mediaAlias, out value))
					{
						// Example: when ("en", "logo") is found in neither dictionary, the result
						// is "logo".
						return mediaAlias.Alias;
					}
					return value;
				}
				set
				{
					First[mediaAlias] = value;
					Second[mediaAlias] = value;
				}
			}

			public bool TryGetValue(MediaAlias mediaAlias, out string value)
			{
				// First is tried before Second, so a match under First's own equality wins over a
				// case-insensitive match.
				return First.TryGetValue(mediaAlias, out value)
					|| Second.TryGetValue(mediaAlias, out value);
			}

		}

		private static IDictionary<string, string> ToAliasTable(IEnumerable<KeyValuePair<MediaAlias, string>> pairs)
		{
			return pairs.ToDictionary(pair => pair.Key.Alias, pair => pair.Value);
		}

		private static Dictionary<string, IDictionary<string, string>> Nest(IDictionary<MediaAlias, string> table)
		{
			// Example: ("en", "logo")→"a.png" and ("en", "icon")→"b.png" become {"en": {"logo":
			// "a.png", "icon": "b.png"}}. A null locale is stored under an empty-string key.
			return table.GroupBy(pair => pair.Key.Locale, LocaleUtils.LocaleComparer)
				.ToDictionary(
					group => group.Key ?? string.Empty,
					ToAliasTable,
					LocaleUtils.LocaleComparer);
		}

		private static IEnumerable<KeyValuePair<MediaAlias, string>> Flatten(IDictionary<string, IDictionary<string, string>> localeToAliases)
		{
			foreach (var kvp in localeToAliases)
			{
				foreach (var pair in kvp.Value)
				{
					// Rebuilds each composite key from its locale key and alias key, reversing
					// Nest.
					var mediaAlias = new MediaAlias(kvp.Key, pair.Key);
					yield return new KeyValuePair<MediaAlias, string>(mediaAlias, pair.Value);
				}
			}
		}

		private static IEnumerable<KeyValuePair<MediaAlias, string>> Flatten(MediaAliasTable mediaAliasTable)
		{
			// Treats a missing stored document, or one with no Table, as an empty table.
			if (mediaAliasTable != null && mediaAliasTable.Table != null)
			{
				return Flatten(mediaAliasTable.Table);
			}
			return Enumerable.Empty<KeyValuePair<MediaAlias, string>>();
		}

		private void Store(MediaAliasTable mediaAliasTable)
		{
			// Open session and store media alias table.
			using (var persistenceSession = Persistence.OpenSession())
			{
				persistenceSession.Store(mediaAliasTable, MediaAliasTable.Id);
				// Each store replaces the whole document under the same Id.
				persistenceSession.SaveChanges();
			}
		}

		private void Store(IDictionary<MediaAlias, string> table)
		{
			var mediaAliasTable = new MediaAliasTable { Table = Nest(table) };
			Store(mediaAliasTable);
		}

		private MediaAliasTable GetStoredMediaAliasTable()
		{
			using (var persistenceSession = Persistence.OpenSession())
			{
				return persistenceSession.Load<MediaAliasTable>(MediaAliasTable.Id);
			}
		}

		private AliasLookup GetAliasLookup()
		{
			var storedTable = GetStoredMediaAliasTable();
			// Second uses this comparer, so stored aliases that differ only in case share one
			// Second entry, and the last one loaded wins.
			var comparer = CaseInsensitiveAliasEqualityComparer.Instance;
			var first = new Dictionary<MediaAlias, string>();
			var second = new Dictionary<MediaAlias, string>(comparer);
			var lookup = new AliasLookup(first, second);

			foreach (var pair in Flatten(storedTable))
			{
				// Goes through the indexer setter, so First and Second start with the same
				// entries.
				lookup[pair.Key] = pair.Value;
			}

			return lookup;
		}
	}
}
