using System;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.TableLocator
{
    /// <summary>
    /// Table Locator Driver interface
    /// </summary>
    public interface ITableLocatorDriver : IDriver, IDisposable
    {
        /// <summary>
        /// Gets the table for a particular tag id
        /// </summary>
        TagInfo GetTable(string tagId);
    }
}
