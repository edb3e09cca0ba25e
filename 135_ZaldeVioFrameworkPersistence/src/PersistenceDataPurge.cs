/*
 * Removes or archives plugin documents whose last modification is older than a retention period.
 * Delete and Archive take a plugin short name and find every plugin instance with that name. They
 * map each instance's node to its database and work through those databases in fixed-size batches
 * while holding a lock for the plugin name. Archived batches are compressed into ArchiveDocument
 * records in the DataRetention database. Delete also removes those records once their newest
 * document passes the cutoff. The class also acts as a resolver that hands itself out as
 * IDataPurge.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.DataPurge;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Plugins;
using Raven.Client;
using Ionic.Zlib;
using Raven.Client.Util;
using Raven.Json.Linq;

namespace ZaldeVio.Framework.Persistence
{
	[Export(typeof(IDataPurge))]
	[Export(typeof(IResolverProvider))]
	public class PersistenceDataPurge : MarshalByRefObject, IDataPurge, IResolverProvider
	{
		private const int DeleteBatchSize = 50;
		private const int ArchiveBatchSize = 100;
		private const int DeleteArchivedBatchSize = 10;
		private const string DataRetentionPluginName = "DataRetention";
		private const string RavenIndexName = "Raven/DocumentsByEntityName";
		private const string LastModifiedFieldName = "LastModified";
		private const string TagFieldName = "Tag";
		private static readonly UTF8Encoding Encoding = new UTF8Encoding(false);
		/// <summary>
		/// One lock object per plugin name, despite the field name; GetOrAdd keeps the first object
		/// stored, so Delete and Archive for the same plugin never run together on this object.
		/// </summary>
		private readonly ConcurrentDictionary<string, object> _databaseLocks = new ConcurrentDictionary<string, object>();


		[Import]
		internal ILogger Log;

		[Import]
		internal IPluginsManager PluginsManager;

		[Import]
		internal IExtendedPersistence Persistence { get; set; }

		[Import]
		internal ISystemProperties SystemProperties { get; set; }

		public int Delete(string pluginName, TimeSpan periodToKeep, string collectionName = "")
		{
			// Cutoff in UTC: with periodToKeep of 30 days, anything last modified before now minus
			// 30 days qualifies.
			DateTime minimumAge = DateTime.UtcNow - periodToKeep;
			var stopWatch = Stopwatch.StartNew();

			IEnumerable<string> pluginNames =
				PluginsManager.PluginInstances.Where(p => p.Descriptor.ShortName == pluginName)
					.Select(p => PluginPersistenceConventions.PluginDatabaseName(pluginName, p.Context.NodeName));

			// The returned count adds documents removed from each node's database to the document
			// counts recorded in deleted archive records, not the number of those records.
			int documentsCount = WithLock(pluginName, () =>
				pluginNames.Sum(pluginNode => DeleteDataOlderThan(pluginNode, minimumAge, collectionName))
				+ DeleteArchivedDataOlderThan(pluginName, minimumAge, collectionName)
			);

			if (documentsCount > 0)
			{
				Log.WriteDebug("Deleted {0} document(s) older than {1} in {2} miliseconds.".Fmt(documentsCount, minimumAge, stopWatch.ElapsedMilliseconds));
			}

			return documentsCount;
		}

		public int Archive(string pluginName, TimeSpan periodToKeep, string collectionName = "")
		{
			DateTime minimumAge = DateTime.UtcNow - periodToKeep;
			var stopWatch = Stopwatch.StartNew();

			IEnumerable<string> dbNames = PluginsManager.PluginInstances.Where(p => p.Descriptor.ShortName == pluginName)
					.Select(p => PluginPersistenceConventions.PluginDatabaseName(pluginName, p.Context.NodeName));

			int documentsArchived = WithLock(pluginName, () => dbNames.Sum(dbName => ArchiveDataOlderThan(dbName, minimumAge, pluginName, collectionName)));

			if (documentsArchived > 0)
			{
				Log.WriteDebug("Archived {0} document(s) older than {1} in {2} miliseconds.".Fmt(documentsArchived, minimumAge, stopWatch.ElapsedMilliseconds));
			}

			return documentsArchived;
		}

		public override object InitializeLifetimeService()
		{
			// Returning null here makes the object have infinite lifetime, otherwise it times out after 20 minutes
			return null;
		}

		public T Resolve<T>(Guid pluginId, string key = null) where T : class
		{
			// pluginId and key are ignored; any other requested type yields null.
			if (typeof(T) == typeof(IDataPurge))
			{
				return this as T;
			}

			return null;
		}

		private T WithLock<T>(string pluginName, Func<T> action)
		{
			lock (_databaseLocks.GetOrAdd(pluginName, new object()))
			{
				return action();
			}
		}

		private int DeleteDataOlderThan(string databaseName, DateTime minimumAge, string collectionName)
		{
			// A plugin node without a database contributes 0 instead of failing.
			if (Persistence.DbCommands.DatabaseExists(databaseName) == false) return 0;

			int numberOfDocuments = 0;
			List<RavenJObject> documentsBatch;

			// A new session is opened per batch, and the loop repeats only while a batch comes
			// back full: 120 old documents give batches of 50, 50 and 20, while exactly 100 take a
			// third, empty query to stop.
			do
			{
				using (IExtendedPersistenceSession session = Persistence.OpenExtendedSession(databaseName))
				{
					documentsBatch = QueryObjectsOlderThan(session, minimumAge, collectionName, DeleteBatchSize);

					documentsBatch.ForEach(document => session.Delete(document));
					session.SaveChanges();
				}

				numberOfDocuments += documentsBatch.Count;
			} while (documentsBatch.Count == DeleteBatchSize);

			return numberOfDocuments;
		}

		private int DeleteArchivedDataOlderThan(string pluginName, DateTime minimumAge, string collectionName)
		{
			var documentsDeleted = 0;
			List<ArchiveDocument> documentsBatch;

			do
			{
				using (IPersistenceSession session = Persistence.OpenSession(DataRetentionPluginName))
				{
					// Archive records match when either their plugin name or database name equals
					// pluginName, and only once their newest archived document is older than the
					// cutoff, so a record is never dropped while it still holds newer data.
					documentsBatch = string.IsNullOrWhiteSpace(collectionName)
						? session.Query<ArchiveDocument>().Where(doc => (doc.PluginName == pluginName || doc.DatabaseName == pluginName) && doc.NewestDocTimestamp < minimumAge).Take(DeleteArchivedBatchSize).ToList()
						: session.Query<ArchiveDocument>().Where(doc => (doc.PluginName == pluginName || doc.DatabaseName == pluginName) && doc.CollectionName == collectionName && doc.NewestDocTimestamp < minimumAge).Take(DeleteArchivedBatchSize).ToList();

					// Counts the original documents each record holds, not the record itself.
					documentsBatch.Each(d => { documentsDeleted += d.NumberOfDocuments; });
					documentsBatch.ForEach(document => session.Delete(document));
					session.SaveChanges();
				}
			} while (documentsBatch.Count == DeleteArchivedBatchSize);

			return documentsDeleted;
		}

		private int ArchiveDataOlderThan(string databaseName, DateTime minimumAge, string pluginName, string collectionName)
		{
			if (Persistence.DbCommands.DatabaseExists(databaseName) == false) return 0;

			int numberOfDocuments = 0;
			List<RavenJObject> documentsBatch;

			do
			{
				using (IExtendedPersistenceSession session = Persistence.OpenExtendedSession(databaseName))
				{
					documentsBatch = QueryObjectsOlderThan(session, minimumAge, collectionName, ArchiveBatchSize);
					if (documentsBatch.Count == 0)
					{
						// In a do-while, continue jumps to the condition; an empty batch fails it
						// and ends the loop.
						continue;
					}

					// The first and last documents give the time range because
					// QueryObjectsOlderThan orders the batch by LastModified.
					var oldestDocTimestamp = session.ExtendedAdvanced.GetMetadataFor(documentsBatch.First())["Last-Modified"].Value<DateTime>();
					var newestDocTimestamp = session.ExtendedAdvanced.GetMetadataFor(documentsBatch.Last())["Last-Modified"].Value<DateTime>();

					// The batch is stored as a JSON array, UTF-8 encoded without a byte order
					// mark, zlib-compressed and Base64-encoded.
					var archiveDocument = new ArchiveDocument
					{
						PluginName = pluginName,
						CollectionName = collectionName,
						DatabaseName = databaseName,
						OldestDocTimestamp = oldestDocTimestamp,
						NewestDocTimestamp = newestDocTimestamp,
						NumberOfDocuments = documentsBatch.Count,
						Base64CompressedDocuments = Convert.ToBase64String(Compress(Encoding.GetBytes(new RavenJArray(documentsBatch).ToString())))
					};

					// The archive is saved in its own session before the originals are deleted, so
					// a failure in between leaves the batch in both places rather than losing it.
					using (IPersistenceSession metaSession = Persistence.OpenSession(DataRetentionPluginName))
					{
						metaSession.Store(archiveDocument);
						metaSession.SaveChanges();
					}

					documentsBatch.ForEach(document => session.Delete(document));
					session.SaveChanges();
				}

				numberOfDocuments += documentsBatch.Count;
			} while (documentsBatch.Count == ArchiveBatchSize);

			return numberOfDocuments;
		}

		private static List<RavenJObject> QueryObjectsOlderThan(IExtendedPersistenceSession session, DateTime minimumAge, string collectionName, int batchSize)
		{
			// A blank or whitespace collectionName matches documents of any entity; otherwise the
			// name is pluralized with Inflector and compared with the index's Tag field.
			return string.IsNullOrWhiteSpace(collectionName)
				? session.ExtendedAdvanced.LuceneQuery<RavenJObject>(RavenIndexName)
					.WhereLessThan(LastModifiedFieldName, minimumAge)
					.Take(batchSize)
					.OrderBy(LastModifiedFieldName)
					.ToList()
				: session.ExtendedAdvanced.LuceneQuery<RavenJObject>(RavenIndexName)
					.WhereEquals(TagFieldName, Inflector.Pluralize(collectionName))
					.AndAlso()
					.WhereLessThan(LastModifiedFieldName, minimumAge)
					.Take(batchSize)
					.OrderBy(LastModifiedFieldName)
					.ToList();
		}


		private byte[] Compress(byte[] source)
		{
			using (var result = new MemoryStream())
			{
				// leaveOpen is true so the MemoryStream outlives the zlib stream; closing the zlib
				// stream first flushes the last compressed block, which ToArray would otherwise
				// miss.
				using (var compressedStream = new ZlibStream(result, CompressionMode.Compress, CompressionLevel.BestCompression, true))
				{
					compressedStream.Write(source, 0, source.Length);
					compressedStream.Close();
				}
				return result.ToArray();
			}
		}
	}
}
