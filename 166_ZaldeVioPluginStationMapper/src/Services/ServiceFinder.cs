using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Services
{
    [Export(typeof(IServiceFinder))]
    public class ServiceFinder : IServiceFinder
    {
        private const StringComparison IgnoreCase = StringComparison.InvariantCultureIgnoreCase;

        private readonly Lazy<int> _lazyLocalHttpPort;

        public ServiceFinder()
        {
            // The HTTP port is read once, on first use, with 0 as the default argument. It stays
            // fixed for the life of the object.
            _lazyLocalHttpPort = new Lazy<int>(() => SystemProperties.Get(DefaultSystemProperties.HttpPort, 0));
        }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public IPluginMonitor PluginMonitor { get; set; }

        [Import]
        public PluginDescriptor PluginDescriptor { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Local services come first, then remote ones. Entries whose name matches this plugin's
        /// short name, in any letter case, are removed.
        /// </summary>
        public IEnumerable<Service> Services { get { return LocalServices.Concat(RemoteServices).Where(IsNotStationMapper); } }

        int LocalHttpPort { get { return _lazyLocalHttpPort.Value; } }

        IEnumerable<Service> LocalServices
        {
            get {
                return
                    PluginMonitor
                        .PluginsLoaded(false)
                        .Where(HasWebHost)
                        .Select(ToService);
            }
        }

        IEnumerable<Service> RemoteServices
        {
            get
            {
                return
                    Microkernel
                        .GetRemoteInstances()
                        .SelectMany(ToServices);
            }
        }

        /// <summary>
        /// A null mapping returns null rather than throwing.
        /// </summary>
        public Uri Resolve(Mapping mapping)
        {
            if (mapping == null)
            {
                return null;
            }
            // The service name must always match. If the mapping has a node, the node is compared.
            // Otherwise the machine name is compared. All comparisons ignore letter case.
            Func<Service, bool> isSameService = service =>
                string.Equals(service.Name, mapping.Service, IgnoreCase) &&
                (
                    !string.IsNullOrWhiteSpace(mapping.Node) 
                        ? string.Equals(service.Node, mapping.Node, IgnoreCase) 
                        : string.Equals(service.Machine, mapping.Machine, IgnoreCase)
                );
            // Local services are searched first, so a local match wins over a remote one with the
            // same name. The remote list is fetched only when no local service matches.
            return (Uri)(
                LocalServices.FirstOrDefault(isSameService) 
                ?? RemoteServices.FirstOrDefault(isSameService)
            );
        }

        static bool HasWebHost(PluginMonitorInfo pluginMonitorInfo)
        {
            return !string.IsNullOrWhiteSpace(pluginMonitorInfo.WebHostPath);
        }

        static bool HasWebHost(RemotePluginInfo remotePluginInfo)
        {
            return !string.IsNullOrWhiteSpace(remotePluginInfo.WebHostPath);
        }

        static IEnumerable<Service> ToServices(RemoteInstanceInfo remoteInstanceInfo)
        {
            return 
                remoteInstanceInfo
                    .Plugins
                    .Where(HasWebHost)
                    .Select(
                        plugin =>
                            new Service 
                            { 
                                Name = plugin.ShortName,
                                Node = plugin.NodeName,
                                Alias = plugin.Alias,
                                Machine = remoteInstanceInfo.Name,
                                Host = remoteInstanceInfo.HttpUri.Host,
                                Port = remoteInstanceInfo.HttpUri.Port,
                                WebHostPath = plugin.WebHostPath
                            }
                    );
        }

        /// <summary>
        /// An instance method rather than static, because Port reads the lazily loaded local HTTP
        /// port.
        /// </summary>
        Service ToService(PluginMonitorInfo pluginMonitorInfo)
        {
            return new Service()
            {
                Name = pluginMonitorInfo.ShortName,
                Node = pluginMonitorInfo.Node,
                Alias = pluginMonitorInfo.Alias,
                Machine = pluginMonitorInfo.Instance,
                Host = "127.0.0.1",
                Port = LocalHttpPort,
                WebHostPath = pluginMonitorInfo.WebHostPath
            };
        }

        bool IsNotStationMapper(Service service)
        {
            return !string.Equals(service.Name, PluginDescriptor.ShortName, IgnoreCase);
        }
    }
}
