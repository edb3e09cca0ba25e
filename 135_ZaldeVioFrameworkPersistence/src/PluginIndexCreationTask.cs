/*
 * Wraps a PersistenceIndexDefinition as a RavenDB index creation task under a name supplied by the
 * caller. Map and Reduce are copied as they are, and every listed field is marked Analyzed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;

namespace ZaldeVio.Framework.Persistence
{
    internal class PluginIndexCreationTask<TDocument, TReduceResult> : AbstractIndexCreationTask<TDocument, TReduceResult>
    {
        private readonly string _indexName;

        public PluginIndexCreationTask(PersistenceIndexDefinition<TDocument, TReduceResult> indexDefinition,
            string indexName)
        {
            _indexName = indexName;
            Map = indexDefinition.Map;

            Reduce = indexDefinition.Reduce;

            // With no listed fields, Indexes keeps its default and no field is analyzed.
            if (indexDefinition.Indexes != null)
            {
                Indexes = indexDefinition.Indexes.ToDictionary(key => key,
                    value => FieldIndexing.Analyzed);
            }
        }

        /// <summary>
        /// Replaces the name the base class would derive, so the caller's name is the one used.
        /// </summary>
        public override string IndexName
        {
            get { return _indexName; }
        }
    }
}
