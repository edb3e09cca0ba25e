using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework.Persistence.Extensions;
using Raven.Client;
using Raven.Json.Linq;


namespace ZaldeVio.Framework.Persistence
{
	/// <summary>
	/// Forwards advanced session calls to the wrapped operation object and adds a streaming helper
	/// that returns plain documents.
	/// </summary>
	public class SyncAdvancedSessionOperationsWrapper : ISyncAdvancedSessionOperations, IExtendedAdvancedSessionOperations
	{
		private readonly ISyncAdvancedSessionOperation _syncAdvancedSessionOperation;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncAdvancedSessionOperationsWrapper"/> class.
		/// </summary>
		/// <param name="syncAdvancedSessionOperation">The sync advanced session operation.</param>
		public SyncAdvancedSessionOperationsWrapper(ISyncAdvancedSessionOperation syncAdvancedSessionOperation)
		{
			_syncAdvancedSessionOperation = syncAdvancedSessionOperation;
		}

		/// <summary>
		/// Gets or sets a value indicating whether all entities are to be used with optimistic concurrency by default
		/// </summary>
		/// <value>
		/// 	<c>true</c> if all entities are to be used with optimistic concurrency by default; otherwise, <c>false</c>.
		/// </value>
		public bool UseOptimisticConcurrency
		{
			get { return _syncAdvancedSessionOperation.UseOptimisticConcurrency; }
			set { _syncAdvancedSessionOperation.UseOptimisticConcurrency = value; }
		}

		/// <summary>
		/// Streams the results of a query to enumerate without tracking them
		/// </summary>
		public IEnumerable<T> Stream<T>(IQueryable<T> query)
		{
			// The enumerator is disposed once the returned sequence has been enumerated or abandoned.
			using (var enumerator = _syncAdvancedSessionOperation.Stream(query))
			{
				// Keeps only the document part of each streamed result, dropping the rest of the
				// stream item.
				foreach (var d in enumerator.AsEnumerable())
					yield return d.Document;
			}
		}

		/// <summary>
		/// Create a new query for <typeparam name="T"/>
		/// </summary>
		public IDocumentQuery<T> LuceneQuery<T>()
		{
			return _syncAdvancedSessionOperation.LuceneQuery<T>();
		}

		/// <summary>
		/// Create a new query for <typeparam name="T"/>
		/// </summary>
		/// <param name="indexName">Name of the index.</param>
		/// <param name="isMapReduce">Whatever this query will query on map reduce index</param>
		public IDocumentQuery<T> LuceneQuery<T>(string indexName, bool isMapReduce = false)
		{
			return _syncAdvancedSessionOperation.LuceneQuery<T>(indexName, isMapReduce);
		}

		/// <summary>
		/// Gets the metadata for the specified entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public RavenJObject GetMetadataFor(object entity)
		{
			return _syncAdvancedSessionOperation.GetMetadataFor(entity);
		}
	}
}
