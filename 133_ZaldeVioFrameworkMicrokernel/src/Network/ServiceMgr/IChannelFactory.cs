using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Creates communication channels to services.
    /// </summary>
    public interface IChannelFactory
    {
        /// <summary>
        /// Returns or sets the list of WCF endpoint behaviors to be considered when creating new channels.
        /// </summary>
        [ImportMany]
        IEndpointBehavior[] EndpointBehaviors { get; set; }

        /// <summary>
        /// Creates a new channel from the given channel type <see cref="T"/> to a service endpoint located at <paramref name="uri"/>.
        /// </summary>
        /// <typeparam name="T">The type of service contract to create a new communication channel for.</typeparam>
        /// <param name="uri">The URI of the service endpoint to connect the channel to.</param>
        /// <returns>The newly created channel instance.</returns>
        T CreateChannel<T>(Uri uri);
    }
}
