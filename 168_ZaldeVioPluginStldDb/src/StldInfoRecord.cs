/*
 * Entity holding the store id from the most recent upload.
 */
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.StldDb
{
    [Entity]
    public class StldInfoRecord
    {
        #region Properties

        public int StoreId { get; set; }

        #endregion
    }
}
