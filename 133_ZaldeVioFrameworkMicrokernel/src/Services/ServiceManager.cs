using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceModel.Description;
using System.Threading;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Network;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Framework.Microkernel.Services
{
    /// <summary>
    /// The services of the plugins. When a plugin with a service contract has started, its WCF
    /// host (<see cref="PluginServiceHost{TServiceContract}"/>) is opened inside the plugin's
    /// domain at http://{any}:{HttpPort}/{HttpPrefix}/{ShortName}/service/; it is closed when the
    /// plugin stops. A service is looked up by its contract's full name, its contract's name or
    /// the plugin's short name, and a routing filter (instance, node, logical name; a null part
    /// matches anything): the local plugins first, then the plugins that the known remote
    /// instances announce. A plugin allowed as a product tests mock comes before the others.
    /// </summary>
    [Export(typeof(IServiceManager))]
    [Export(typeof(IMicrokernelExtension))]
    public class ServiceManager : MarshalByRefObject, IServiceManager, IMicrokernelExtension
    {
        private const string ServicePath = "service";

        private readonly ConcurrentDictionary<Guid, LocalService> _localServices = new ConcurrentDictionary<Guid, LocalService>();
        private readonly ConcurrentDictionary<Guid, bool> _mockPlugins = new ConcurrentDictionary<Guid, bool>();
        private int _easeCounter;

        [Import]
        internal IPluginsManager PluginsManager { get; set; }

        [Import]
        internal INetworkSettings NetworkSettings { get; set; }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        [Import]
        internal IServiceProxyFactory ServiceProxyFactory { get; set; }

        [Import]
        internal IMicrokernelService MicrokernelService { get; set; }

        [Import]
        internal ILogger Logger { get; set; }

        [ImportMany]
        internal IEndpointBehavior[] EndpointBehaviors { get; set; } = new IEndpointBehavior[0];

        public event ServiceChangedHandler ServiceChanged;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void OnMicrokernelStarting()
        {
            PluginsManager.PluginStarted += OpenServiceHost;
            PluginsManager.PluginStopping += CloseServiceHost;
        }

        public void OnMicrokernelStopping()
        {
            PluginsManager.PluginStarted -= OpenServiceHost;
            PluginsManager.PluginStopping -= CloseServiceHost;
            foreach (var service in _localServices.Values.ToArray())
            {
                CloseServiceHost(service.Plugin);
            }
        }

        public Uri GetHttpEndpoint(Guid pluginId)
        {
            LocalService service;
            return _localServices.TryGetValue(pluginId, out service) ? service.ClientUri : null;
        }

        public Uri GetHttpEndpoint(string serviceName, ServiceRoutingFilter filter)
        {
            return FindEndpoints(serviceName, filter).FirstOrDefault();
        }

        public Uri GetHttpEndpointEase(string serviceName, ServiceRoutingFilter filter)
        {
            var endpoints = FindEndpoints(serviceName, filter).ToArray();
            if (endpoints.Length == 0)
            {
                return null;
            }

            var next = Interlocked.Increment(ref _easeCounter) & int.MaxValue;
            return endpoints[next % endpoints.Length];
        }

        public IEnumerable<TService> GetServices<TService>() where TService : class, IService
        {
            return PluginsManager.PluginInstances
                .Where(instance => instance.State == PluginState.Started)
                .Select(instance => instance.Plugin as TService)
                .Where(service => service != null)
                .ToArray();
        }

        public void AllowProductTestsServiceMock(Guid pluginId)
        {
            _mockPlugins[pluginId] = true;
            var plugin = PluginsManager.GetPlugin(pluginId);
            if (plugin != null && plugin.Descriptor.HasServiceContract)
            {
                OnServiceChanged(plugin.Descriptor.ServiceContract.FullName);
            }
        }

        internal static bool Matches(string serviceName, string contractFullName, string shortName)
        {
            if (string.IsNullOrEmpty(serviceName) || contractFullName == null)
            {
                return false;
            }

            var contractName = contractFullName.Substring(contractFullName.LastIndexOf('.') + 1);
            return string.Equals(serviceName, contractFullName, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(serviceName, contractName, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(serviceName, shortName, StringComparison.OrdinalIgnoreCase);
        }

        // A service without a node (an instance-wide one) serves the callers of every node of its instance.
        internal static bool Matches(ServiceRoutingFilter filter, string instanceName, string nodeName, string logicalName)
        {
            return filter == null
                   || (Matches(filter.InstanceName, instanceName) && (string.IsNullOrEmpty(nodeName) || Matches(filter.NodeName, nodeName)) && Matches(filter.ServiceLogicalName, logicalName));
        }

        private static bool Matches(string wanted, string actual)
        {
            return string.IsNullOrEmpty(wanted) || string.Equals(wanted, actual, StringComparison.OrdinalIgnoreCase);
        }

        private IEnumerable<Uri> FindEndpoints(string serviceName, ServiceRoutingFilter filter)
        {
            var local = _localServices.Values
                .Where(s => Matches(serviceName, s.Plugin.Descriptor.ServiceContract.FullName, s.Plugin.Descriptor.ShortName))
                .Where(s => Matches(filter, s.Plugin.Context.InstanceName, s.Plugin.Context.NodeName, s.Plugin.Context.ServiceLogicalName))
                .OrderByDescending(s => _mockPlugins.ContainsKey(s.Plugin.Id))
                .Select(s => s.ClientUri)
                .ToArray();

            var remote = (MicrokernelService.GetKnownInstances() ?? Enumerable.Empty<RemoteInstance>())
                .SelectMany(instance => (instance.Plugins ?? Enumerable.Empty<RemotePlugin>())
                    .Where(p => p.RemoteHttpUri != null && Matches(serviceName, p.ServiceContractFullName, p.ShortName))
                    .Where(p => Matches(filter, instance.InstanceName, p.NodeName, p.ServiceLogicalName))
                    .Select(p => p.RemoteHttpUri));

            return local.Concat(remote);
        }

        private void OpenServiceHost(PluginInstance plugin)
        {
            if (!plugin.Descriptor.HasServiceContract)
            {
                return;
            }

            // Mono's HttpListener cannot share the kernel's port with a listener in another
            // AppDomain (the plugin's), so there each service host takes a free port of its own;
            // callers find it through GetHttpEndpoint, HTTP clients through /{prefix}/services/.
            var port = Type.GetType("Mono.Runtime") == null ? NetworkSettings.HttpPort : FreePort();
            var path = "{0}/{1}/{2}/".Fmt(NetworkSettings.HttpPrefix, plugin.Descriptor.ShortName, ServicePath);
            try
            {
                var hostTypeName = "{0}`1[[{1}]]".Fmt(typeof(PluginServiceHost).FullName, plugin.Descriptor.ServiceContract.AssemblyQualifiedName);
                var host = (PluginServiceHost)plugin.Domain.CreateInstance(typeof(PluginServiceHost).Assembly.FullName, hostTypeName);
                var behaviors = EndpointBehaviors.Where(b => b.GetType().IsSerializable).ToArray();
                host.OpenServiceHost(ServiceProxyFactory, behaviors, new UriBuilder(Uri.UriSchemeHttp, "0.0.0.0", port, path).Uri);

                _localServices[plugin.Id] = new LocalService(plugin, host, new UriBuilder(Uri.UriSchemeHttp, "localhost", port, path).Uri);
                OnServiceChanged(plugin.Descriptor.ServiceContract.FullName);
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Could not open the service host of plugin {0}.".Fmt(plugin.Descriptor.ShortName), ex);
            }
        }

        /// <summary>A free TCP port, for a listener that cannot share the kernel's port under Mono (also 136's web host).</summary>
        public static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void CloseServiceHost(PluginInstance plugin)
        {
            LocalService service;
            if (!_localServices.TryRemove(plugin.Id, out service))
            {
                return;
            }

            Utils.IgnoreErrors(service.Host.Close);
            OnServiceChanged(plugin.Descriptor.ServiceContract.FullName);
        }

        private void OnServiceChanged(string serviceName)
        {
            var handler = ServiceChanged;
            if (handler != null)
            {
                handler(this, new ServiceChangedEventArgs(serviceName));
            }
        }

        private class LocalService
        {
            public LocalService(PluginInstance plugin, PluginServiceHost host, Uri clientUri)
            {
                Plugin = plugin;
                Host = host;
                ClientUri = clientUri;
            }

            public PluginInstance Plugin { get; }

            public PluginServiceHost Host { get; }

            public Uri ClientUri { get; }
        }
    }
}
