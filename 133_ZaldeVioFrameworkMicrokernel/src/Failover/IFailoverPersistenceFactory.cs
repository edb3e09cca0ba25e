using ZaldeVio.Framework.Microkernel.Network;

namespace ZaldeVio.Framework.Microkernel.Failover
{
    /// <summary>
    /// Creates one failover persistence for each remote instance.
    /// </summary>
    public interface IFailoverPersistenceFactory
    {
        /// <summary>
        /// Creates the new instance of the failover persistence. 
        /// </summary>
        /// <param name="remoteInstance">The remote instance.</param>
        IFailoverPersistence CreateNew(RemoteInstance remoteInstance);
    }
}
