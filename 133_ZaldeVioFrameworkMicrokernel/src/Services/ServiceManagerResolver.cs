/*
 * Turns service contract interfaces requested by plugins into client proxies, and also acts as the
 * IServiceRouting implementation. TryResolve looks up a type name in the loaded assemblies. For
 * IService interfaces it calls the generic Resolve<T> through reflection, which caches one
 * IPluginServiceResolver per plugin ID and wraps that resolver's channel manager in a client
 * proxy. The routing methods instead rebind an existing proxy to a strict channel manager built
 * for the requested node, logical name or instance.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.ServiceClientProxies;
using ZaldeVio.Framework.ServiceContracts;
using LazyInitializer = System.Threading.LazyInitializer;

namespace ZaldeVio.Framework.Microkernel.Services
{
    [Serializable]
    [Export(typeof(IResolver))]
    internal class ServiceManagerResolver : IResolver, IServiceRouting
    {
        /// <summary>
        /// Because this field is NonSerialized it is null after deserialization, and
        /// ChannelFactories recreates it on first use.
        /// </summary>
        [NonSerialized]
        private ConcurrentDictionary<Guid, IPluginServiceResolver> _channelFactories;

        [Import]
        internal IPluginsManager PluginsManager { get; set; }

        [Import]
        internal IServiceProxyFactory ServiceProxyFactory { get; set; }

        /// <summary>
        /// Routing requests use the strict factory, while plugin resolution goes through the
        /// factory used by the plugin resolvers.
        /// </summary>
        [Import(typeof(StrictChannelManagerFactory))]
        internal IChannelManagerFactory ChannelManagerFactory { get; set; }

        [Import] 
        internal IPluginServiceResolverFactory PluginServiceResolverFactory { get; set; }

        public object TryResolve(Guid pluginId, string typeName, string key = null) 
        {
            // The first loaded assembly that defines the name wins, so a name defined in two
            // assemblies resolves by GetAssemblies order.
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName))
                .FirstOrDefault(a => a != null);

            if (type == null) {
                return null;
            }

            if (type == typeof(IServiceRouting)) {
                return this;
            }

            // Only interfaces derived from IService get a proxy; classes and any other types
            // return null.
            if (type.IsInterface && typeof(IService).IsAssignableFrom(type)) {
                return Resolve(type, pluginId);
            }

            return null;
        }

        public T OnNode<T>(T service, string node) where T : class, IService {
            return FindService(service, new ServiceRoutingFilter { NodeName = node });
        }

        public T OnTopologyService<T>(T service, string node, string logicalName) where T : class, IService {
            return FindService(service, new ServiceRoutingFilter { NodeName = node, ServiceLogicalName = logicalName });
        }

        public T OnInstance<T>(T service, string instanceName, string node = null, string logicalName  = null) where T : class, IService {
            return FindService(service, new ServiceRoutingFilter { InstanceName = instanceName, NodeName = node, ServiceLogicalName = logicalName });
        }

        private static MethodInfo GenericResolveMethod => LazyInitializer.EnsureInitialized(ref _genericTryResolveMethod, GetResolveGenericMethod);

        private static MethodInfo _genericTryResolveMethod = null;

        /// <summary>
        /// Builds a call expression for Resolve&lt;object&gt;(Guid), reads the MethodInfo back from
        /// it and returns its generic definition. Single selects the one generic overload that
        /// takes a lone Guid and returns T, and throws if no overload or several overloads match.
        /// </summary>
        private static MethodInfo GetResolveGenericMethod() {
            var instance = Expression.Parameter(typeof(ServiceManagerResolver), "r");

            var expression = Expression.Lambda<Func<ServiceManagerResolver, object>>(
                Expression.Call(
                    instance,
                    typeof(ServiceManagerResolver).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Single(m => m.Name == "Resolve" && m.IsGenericMethodDefinition && 
                                     m.IsStatic == false && m.GetGenericArguments().Length == 1 &&
                                     m.GetParameters().Length == 1 && m.ReturnType == m.GetGenericArguments()[0] && 
                                     m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(Guid) }))
                    .MakeGenericMethod(typeof(object)), 
                    Expression.Constant(default(Guid), typeof(Guid))
                ),
                instance
            );

            return ((MethodCallExpression)expression.Body).Method.GetGenericMethodDefinition();
        }

        private T Resolve<T>(Guid pluginId) where T : class
        {
            // GetOrAdd keeps at most one resolver per plugin ID; under a race the factory may run
            // twice, but only one result is stored.
            var factory = ChannelFactories.GetOrAdd(pluginId, PluginServiceResolverFactory.CreateNew);

            return ServiceProxyFactory.GetServiceClientProxy(factory.CreateChannel<T>());
        }

        private object Resolve(Type type, Guid pluginId)
        {
            // Closes Resolve<T> over the runtime type and invokes it on this instance with
            // pluginId.
            return GenericResolveMethod.MakeGenericMethod(type).InvokePreservingException(this, pluginId);
        }

        private T FindService<T>(T service, ServiceRoutingFilter filter) where T : class, IService
        {
            // Only ServiceClientProxyBase<T> proxies can be rebound; any other implementation, or
            // null, throws.
            var proxyService = service as ServiceClientProxyBase<T>;

            if (proxyService == null) {
                throw new InvalidOperationException("Service instance must be a communication proxy provided by the NP# Framework");
            }

            var channelManager = ChannelManagerFactory.CreateNew<T>(filter);
            // The cast through object lets the rebound proxy be returned as the type parameter T.
            return (T)(object) proxyService.WithChannelManager(channelManager);
        }

        /// <summary>
        /// Creates the dictionary lazily, which also covers the null field left after
        /// deserialization.
        /// </summary>
        private ConcurrentDictionary<Guid, IPluginServiceResolver> ChannelFactories => LazyInitializer.EnsureInitialized(ref _channelFactories);
    }
}
