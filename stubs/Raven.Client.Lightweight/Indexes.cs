// Stand-in for RavenDB 2.5 Raven.Client.Indexes: index creation tasks that record their definition on the server.
// The server reads the collection from the map ("docs.<Collection>..."); the map and reduce of a LINQ index are
// also kept, compiled, by this process for its map/reduce queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Raven.Abstractions.Indexing;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Client.Linq;

namespace Raven.Client.Indexes
{
    public abstract class AbstractIndexCreationTask
    {
        public virtual string IndexName => GetType().Name.Replace("_", "/");

        public abstract IndexDefinition CreateIndexDefinition();

        public void Execute(IDocumentStore store)
        {
            store.DatabaseCommands.PutIndex(IndexName, CreateIndexDefinition());
            Register(store);
        }

        internal virtual void Register(IDocumentStore store)
        {
        }
    }

    public class AbstractIndexCreationTask<TDocument, TReduceResult> : AbstractIndexCreationTask
    {
        protected Expression<Func<IEnumerable<TDocument>, IEnumerable>> Map { get; set; }
        protected Expression<Func<IEnumerable<TReduceResult>, IEnumerable>> Reduce { get; set; }
        protected IDictionary<Expression<Func<TReduceResult, object>>, FieldIndexing> Indexes { get; set; }

        public override IndexDefinition CreateIndexDefinition()
        {
            // The map's source is written as the collection of TDocument: "docs.Orders.Select(...)".
            var body = Map.Body.ToString();
            var parameter = Map.Parameters[0].Name;
            var tail = body.StartsWith(parameter, StringComparison.Ordinal) ? body.Substring(parameter.Length) : " " + body;
            return new IndexDefinition
            {
                Map = "docs." + DocumentConvention.DefaultTypeTagName(typeof(TDocument)) + tail,
                Reduce = Reduce?.ToString()
            };
        }

        internal override void Register(IDocumentStore store)
        {
            var map = Map.Compile();
            var reduce = Reduce?.Compile();
            QueryContext.RegisterIndex(store.DatabaseCommands.ToString(), IndexName, new LocalIndex
            {
                DocumentType = typeof(TDocument),
                ReduceResultType = typeof(TReduceResult),
                Map = docs => map((IEnumerable<TDocument>) docs),
                Reduce = reduce == null ? (Func<IEnumerable, IEnumerable>) null : results => reduce((IEnumerable<TReduceResult>) results)
            });
        }
    }

    /// <summary>The index of every document that has a collection, with the fields Tag and LastModified.</summary>
    public class RavenDocumentsByEntityName : AbstractIndexCreationTask
    {
        public override string IndexName => "Raven/DocumentsByEntityName";

        public override IndexDefinition CreateIndexDefinition()
        {
            return new IndexDefinition
            {
                Map = "from doc in docs let Tag = doc[\"@metadata\"][\"Raven-Entity-Name\"] select new { Tag, LastModified = (DateTime)doc[\"@metadata\"][\"Last-Modified\"] };"
            };
        }
    }
}
