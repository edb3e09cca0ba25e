using System;
using System.Collections.Generic;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Looks up service endpoints and raises ServiceChanged when a service changes. The endpoint
    /// lookups by service name return null when nothing matches the name and filter;
    /// GetHttpEndpointEase picks one endpoint through load balancing. AllowProductTestsServiceMock
    /// enables service mocking for the given plugin.
    /// </summary>
    public interface IServiceManager
    {
        /// <summary>
        /// Occurs when a service has changed.
        /// </summary>
        event ServiceChangedHandler ServiceChanged;

        /// <summary>
        /// Gets the HTTP endpoint for the plugin.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <returns>
        ///   The using endpoint
        /// </returns>
        Uri GetHttpEndpoint(Guid pluginId);

        /// <summary>
        /// Gets the HTTP endpoint for the given service.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="filter">Determines how to filter routing.</param>
        /// <returns>
        ///   The endpoint or null if not found.
        /// </returns>
        Uri GetHttpEndpoint(string serviceName, ServiceRoutingFilter filter);

        /// <summary>
        /// Gets the HTTP endpoint for the given service following a load balance algorithm.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>
        ///   The endpoint or null if not found.
        /// </returns>
        Uri GetHttpEndpointEase(string serviceName, ServiceRoutingFilter filter);

        /// <summary>
        /// Gets the services.
        /// </summary>
        /// <typeparam name="TService">The type of the service.</typeparam>
        /// <returns>All services of the specified type</returns>
        IEnumerable<TService> GetServices<TService>()
            where TService : class, IService;

        /// <summary>
        /// Making service mock enabled to a product.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        void AllowProductTestsServiceMock(Guid pluginId);
    }
}
