/*
 * Adds a bulk-insert shortcut that stores a streamed RavenDB result with its own document,
 * metadata and key, so streamed documents keep their IDs.
 */
using Raven.Abstractions.Data;
using Raven.Client.Document;
using Raven.Json.Linq;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class BulkInsertOperationExtensions
    {
        public static void StoreStream(this BulkInsertOperation bulkInsertOperation,
            StreamResult<RavenJObject> streamResult)
        {
            bulkInsertOperation.Store(streamResult.Document, streamResult.Metadata, streamResult.Key);
        }
    }
}
