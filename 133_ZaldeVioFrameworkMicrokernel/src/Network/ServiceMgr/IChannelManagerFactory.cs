using System.ComponentModel.Composition;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Creates service channel managers.
    /// </summary>
    public interface IChannelManagerFactory
    {
        /// <summary>
        /// Gets or sets the service manager instance used by this object.
        /// </summary>
        [Import]
        IServiceManager ServiceManager { get; set; }

        /// <summary>
        /// Gets or sets the WCF channel factory instance used by this object.
        /// </summary>
        [Import]
        IChannelFactory ChannelFactory { get; set; }

        /// <summary>
        /// Creates a new channel manager instance for service type <c>T</c> using the service routing specified by
        /// <paramref name="serviceRoutingFilter"/>.
        /// </summary>
        /// <typeparam name="T">
        /// The type of service contract to create an instance of <see cref="IChannelManager{T}"/> for.
        /// </typeparam>
        /// <param name="serviceRoutingFilter">
        /// The concrete service routing to be considered when resolving channels to service instances.
        /// </param>
        /// <returns>
        /// A service channel manager.
        /// </returns>
        IChannelManager<T> CreateNew<T>(ServiceRoutingFilter serviceRoutingFilter) where T : class;
    }
}
