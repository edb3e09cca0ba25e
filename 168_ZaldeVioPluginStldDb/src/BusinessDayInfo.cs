/*
 * Holds, for one store and business day, the highest event RegId already stored for each node id,
 * so repeated STLD uploads skip events seen before. Store loads the document under the key built
 * from store id and business day, or creates a new one when none exists.
 */
using System.Collections.Generic;

using ZaldeVio.Framework;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.StldDb
{
    public class BusinessDayInfo
    {
        #region Properties

        [PersistenceKey]
        public string DocumentKey { get { return GetDocumentKey(StoreId, BusinessDay); } }

        public int StoreId { get; set; }

        public int BusinessDay { get; set; }

        public Dictionary<string, int> LastRecordIdPerNode { get; set; }

        #endregion

        #region Constructors

        public BusinessDayInfo()
        {
            LastRecordIdPerNode = new Dictionary<string, int>();
        }

        public BusinessDayInfo(int storeId, int businessDay)
            : this()
        {
            StoreId = storeId;
            BusinessDay = businessDay;
        }

        #endregion

        #region Methods

        public static string GetDocumentKey(int storeId, int businessDay)
        {
            // For store 12 and day value 5 this yields "BusinessDayInfos/12/5".
            return string.Format("BusinessDayInfos/{0}/{1}", storeId, businessDay);
        }

        #endregion
    }
}
