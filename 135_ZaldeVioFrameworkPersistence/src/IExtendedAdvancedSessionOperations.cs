/*
 * Exposes Lucene queries over a document type or a named index (optionally map-reduce), plus an
 * entity's metadata as a RavenJObject.
 */
using Raven.Client;
using Raven.Json.Linq;

namespace ZaldeVio.Framework.Persistence
{
  public interface IExtendedAdvancedSessionOperations
  {
    IDocumentQuery<T> LuceneQuery<T>();
    IDocumentQuery<T> LuceneQuery<T>(string indexName, bool isMapReduce = false);

    RavenJObject GetMetadataFor(object entity);
  }
}
