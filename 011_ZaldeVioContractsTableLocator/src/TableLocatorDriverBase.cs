using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.TableLocator
{
    /// <summary>
    /// Table Locator Driver base
    /// </summary>
    public abstract class TableLocatorDriverBase : DriverBase, ITableLocatorDriver
    {
        /// <summary>
        /// Gets the table for a particular tag id
        /// </summary>
        public abstract TagInfo GetTable(string tagId);
    }
}
