using System;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Provides access to communication channels to dedicated service instances.
    /// </summary>
    /// <remarks>
    /// How the <see cref="IChannelManager{T}"/> works is not defined here, but every implementation
    /// <b>should</b> ensure the following rules:
    /// <ul>
    /// <li>Never return a broken/faulted communication channel so that service clients don't have
    /// the need to catch communication exceptions.</li> 
    /// <li>Always return a channel that complies with the service routing filter; currently it is 
    /// not foreseen to mix up service routing filters within a single instance of the channel 
    /// manager.</li>
    /// </ul>
    /// </remarks>
    /// <typeparam name="T">The type of service contract to create communication channels for.</typeparam>
    public interface IChannelManager<T> : IDisposable
    {
        /// <summary>
        /// Gets the a communication channel to a serviec instance.
        /// </summary>
        /// <remarks>
        /// The returned communication channel is ensured not to be broken so that failed communication calls don't
        /// return faulted channels. If a failed communication call occured and <see cref="CurrentChannel"/> retrieves
        /// a new channel for a service instance.
        /// <para/>
        /// It is up to implementations of <see cref="IChannelManager{T}"/> to reset a service channel either before or
        /// after returning it to the caller; this depends on the service management approach implemented by
        /// custom implementations of this interface (i.e. the <see cref="StrictChannelManager{T}"/> has an internal 
        /// cache; after a communication error it's already too late to reset the cache).
        /// </remarks>
        T CurrentChannel { get; } 
    }
}
