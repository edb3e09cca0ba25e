/*
 * Persisted record of a lane's store number and business date, keyed by lane number. The business
 * date is kept as a string.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;


namespace ZaldeVio.Plugin.US.Cashless30
{
    [Serializable]
    public class StoreInfo
    {
        [PersistenceKey]
        public string LaneNumber { get; set; }
        public string StoreNumber { get; set; }
        public string BusinessDate { get; set; }
    }
}
