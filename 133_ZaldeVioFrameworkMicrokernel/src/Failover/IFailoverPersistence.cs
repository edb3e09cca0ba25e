/*
 * Contract for a disposable object that asynchronously synchronizes databases.
 */
using System;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.Failover
{
    public interface IFailoverPersistence : IDisposable
    {
        /// <summary>
        /// Synchronizes the databases.
        /// </summary>
        Task SynchronizeDatabasesAsync();
    }
}
