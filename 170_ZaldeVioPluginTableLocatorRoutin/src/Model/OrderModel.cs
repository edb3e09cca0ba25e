/*
 * Stored per-order state for table locator routing: the store area, the tracked tag, the resolved
 * table id, and the start and finish flags of tracking. The creation time is set when a model is
 * constructed and is what PurgeOrdersOlderThan compares against. The document id is "Orders/"
 * followed by the order key.
 */
using System;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.TableLocatorRouting.Model
{
    [Entity]
    public class OrderModel
    {
        public const string DocumentPrefix = "Orders/";

        public OrderModel()
        {
            ModelCreationTimeUtc = DateTime.UtcNow;
        }

        public string OrderKey { get; set; }

        public string StoreArea { get; set; }

        public DateTime ModelCreationTimeUtc { get; set; }

        public string TagId { get; set; }

        public string TableId { get; set; }

        public bool IsTableLocatorTrackStarted { get; set; }

        public bool IsTableLocatorTrackFinished { get; set; }
        
        [PersistenceKey]
        public string DocumentId
        {
            get { return DocumentPrefix + OrderKey; }
        }
    }
}
