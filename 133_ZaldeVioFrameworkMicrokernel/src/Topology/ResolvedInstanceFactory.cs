/*
 * Turns a parsed topology and a list of discovered plugin descriptors into a resolved view of one
 * running instance. ResolveInstance finds the instance by name, then derives its peripherals, its
 * nodes with their services and matching plugins, the infrastructure plugins, its outgoing routes
 * and all endpoints through the private Resolve helpers. UpdateTopology later recomputes only the
 * endpoints against a new topology. Resolution also writes back into the TopologyData it is given:
 * a fallback instance, auto-created service types and the removal of duplicated node-type services
 * all change it. Logger and SystemProperties are MEF imports and must be set before the
 * instance-level methods run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JetBrains.Annotations;
using ZaldeVio.Framework.Exceptions;
using static ZaldeVio.Framework.Extensions.StringExtensions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Logging;

namespace ZaldeVio.Framework.Microkernel.Topology
{
    /// <summary>
    /// Exported under IResolvedInstanceFactory so MEF consumers receive this implementation; the
    /// two [Import] properties are filled during composition.
    /// </summary>
    [Export(typeof (IResolvedInstanceFactory))]
    public class ResolvedInstanceFactory : IResolvedInstanceFactory
    {
        [Import] public ILogger Logger { get; set; }

        [Import] public ISystemProperties SystemProperties { get; set; }

        public ResolvedInstance ResolveInstance(string name, TopologyData topology, IEnumerable<PluginDescriptor> pluginDescriptors)
        {
            // Materialised once because the descriptors are enumerated again for every service and
            // for the infrastructure filter, so a lazy source is not re-run each time.
            var plugins = pluginDescriptors.ToList();
            // Exact, case-sensitive name match; only the first instance with that name is used.
            var instance = topology.Instances.FirstOrDefault(i => i.Name == name);
            if (instance == null)
            {
                // The fallback takes its name from the InstanceName system property, not from the
                // requested name, and is added to the passed topology; the requested name is only
                // logged.
                instance = new Instance(SystemProperties.Get(DefaultSystemProperties.InstanceName), null, null, null);
                topology.Instances.Add(instance);
                Logger.Write(MicrokernelLogs.InstanceNotFound, name);
            }
            // Nodes are resolved eagerly here, so a node or node type missing from the topology
            // makes the whole call throw InvalidTopologyException.
            return new ResolvedInstance
                       {
                           Instance = instance,
                           Peripherals = ResolvePeripherals(topology, instance),
                           Nodes = ResolveNodes(instance, topology, plugins),
                           Plugins = ResolvePlugins(plugins),
                           Routes = ResolveRoutes(instance, topology.Routes),
                           Endpoints = ResolveEndpoints(topology),
                       };
        }

        public ResolvedInstance UpdateTopology(ResolvedInstance resolvedInstance, TopologyData newTopology)
        {
            // Only endpoints are recomputed; instance, peripherals, nodes, plugins and routes keep
            // their values from the first resolution, and the same object is mutated and returned.
            resolvedInstance.Endpoints = ResolveEndpoints(newTopology);
            return resolvedInstance;
        }

        private IList<ResolvedEndpoint> ResolveEndpoints(TopologyData topology)
        {
            // Each endpoint is looked up again by id through ResolveEndpoint, which picks the last
            // case-insensitive match, so two endpoints sharing an id both resolve to the later
            // one.
            return topology.EndpointCollection.Endpoints.Select(e => ResolveEndpoint(e.Id, e.HardwareType, topology)).ToList();
        }

        private static IList<ResolvedEndpointPeripheral> ResolveEndpointPeripherals(HardwareType hardwareType, Endpoint endpoint)
        {
            // Without a hardware type nothing can match, so every endpoint peripheral keeps its
            // own driver and parameters and its Peripheral stays null.
            var hardwareTypePeripherals = hardwareType != null ? hardwareType.Peripherals : Enumerable.Empty<Peripheral>();
            return
                endpoint.Peripherals.Select(endpointPeripheral =>
                                                {
                                                    var driver = endpointPeripheral.Driver;
                                                    var parameters = endpointPeripheral.Parameters;
                                                    // A match needs both Type and LogicalName to be
                                                    // equal; the first such hardware-type peripheral
                                                    // wins.
                                                    var matchingHwTypePeripheral = hardwareTypePeripherals.FirstOrDefault(a => a.Type == endpointPeripheral.Type && a.LogicalName == endpointPeripheral.LogicalName);
                                                    if (matchingHwTypePeripheral != null)
                                                    {
                                                        // The endpoint's driver is kept unless it is null,
                                                        // empty or whitespace, in which case the hardware
                                                        // type's driver fills in.
                                                        if (driver.IsNullOrWhiteSpace())
                                                        {
                                                            driver = matchingHwTypePeripheral.Driver;
                                                        }
                                                        //parameters from hardware type and endpoint are then merged, endpoint parameters having precedence over hardware type parameters
                                                        parameters = new Dictionary<string, string>();
                                                        // Except drops hardware-type pairs identical to an
                                                        // endpoint pair, and the indexer writes in sequence
                                                        // so endpoint values overwrite. Example: hardware
                                                        // {A=1, B=2} and endpoint {B=3} yield A=1, B=2, B=3
                                                        // in order and end as {A=1, B=3}.
                                                        matchingHwTypePeripheral.Parameters.Except(endpointPeripheral.Parameters).Concat(endpointPeripheral.Parameters).Each(a => parameters[a.Key] = a.Value);
                                                    }

                                                    return new ResolvedEndpointPeripheral
                                                               {
                                                                   EndpointPeripheral = endpointPeripheral,
                                                                   Peripheral = matchingHwTypePeripheral,
                                                                   Driver = driver,
                                                                   Parameters = parameters,
                                                               };
                                                }).ToList();
        }

        [NotNull]
        private IList<Peripheral> ResolvePeripherals(TopologyData topology, Instance instance)
        {
            // The hardware type name falls back from the instance, to the HardwareType system
            // property, to "Laptop". For example, an instance with no hardware type and an unset
            // property resolves against the type named Laptop.
            var hardwareTypeName = instance.HardwareType;
            if (string.IsNullOrWhiteSpace(hardwareTypeName))
            {
                hardwareTypeName = SystemProperties.Get(DefaultSystemProperties.HardwareType);
                if (string.IsNullOrWhiteSpace(hardwareTypeName))
                {
                    hardwareTypeName = "Laptop";
                }
            }
            // Exact, case-sensitive match here, unlike the case-insensitive lookup in
            // ResolveEndpoint.
            var hardwareType = topology.HardwareTypes.FirstOrDefault(h => h.Name == hardwareTypeName);
            if (hardwareType == null)
            {
                // With no matching hardware type, only the instance's own peripherals are
                // returned, as a new list.
                return instance.Peripherals.ToList();
            }
            if (instance.Peripherals.Count == 0)
            {
                // With no instance peripherals, the hardware type's set is used unchanged and
                // copied into a new list.
                return hardwareType.Peripherals.ToList();
            }
            // ToList copies the hardware type's list, so the Add and Remove calls below do not
            // alter the shared HardwareType.
            var peripherals = hardwareType.Peripherals.ToList();

            //merge peripherals with the same HwType tuple (hwType, logicalName) and the same PeripheralType
            foreach (var peripheral in instance.Peripherals)
            {
                // The search also covers peripherals added or merged in earlier iterations. A
                // later instance peripheral that the comparer equates with one of them is
                // therefore merged into that result.
                var hwTypePeripheral = peripherals.FirstOrDefault(p => Peripheral.TypeTagsComparer.Equals(p, peripheral));
                //take peripherals that we don't want to merge, e.g. hw type DisplayAndMouse with 1 mouse and 1 display; instance with only 1 display but wants the mouse
                if (hwTypePeripheral == null)
                {
                    peripherals.Add(peripheral);
                    continue;
                }
                peripherals.Remove(hwTypePeripheral);
                // The merged peripheral is appended at the end, so the returned order can differ
                // from the hardware type's order.
                peripherals.Add(Peripheral.Merge(hwTypePeripheral, peripheral));
            }
            return peripherals;
        }

        private IList<ResolvedNode> ResolveNodes(Instance instance, TopologyData topology, IList<PluginDescriptor> pluginDescriptors)
        {
            return instance.Nodes.Select(node => ResolveNode(node, topology, pluginDescriptors)).ToList();
        }

        private ResolvedNode ResolveNode(string nodeName, TopologyData topology, IList<PluginDescriptor> pluginDescriptors)
        {
            // Areas are searched in order and the lazy query stops at the first hit, so when
            // several areas hold the same node name, the earliest one found supplies it.
            var node = topology.Areas.Select(area => FindNode(area, nodeName)).Where(a => a != null).FirstOrDefault();
            if (node == null)
            {
                throw new InvalidTopologyException("Node not found in the topology: {0}".Fmt(nodeName));
            }
            return new ResolvedNode
                       {
                           Node = node,
                           Services = ResolveServices(node, topology, pluginDescriptors),
                       };
        }

        [CanBeNull]
        private static Node FindNode(Area area, string nodeName)
        {
            var node = area.Nodes.FirstOrDefault(n => n.Name == nodeName);
            // An area's own nodes are checked before its child areas, recursing depth-first; null
            // means the whole subtree lacks the name.
            return node ?? (area.Children.Select(childArea => FindNode(childArea, nodeName)).Where(childNode => childNode != null).FirstOrDefault());
        }

        [NotNull]
        private IList<ResolvedService> ResolveServices(Node node, TopologyData topology, IList<PluginDescriptor> pluginDescriptors)
        {
            var nodeTypeName = node.Type;
            // Node types are matched by exact Type; an unknown type aborts resolution.
            var nodeType = topology.NodeTypes.FirstOrDefault(n => n.Type == nodeTypeName);
            if (nodeType == null)
            {
                throw new InvalidTopologyException("NodeType not found in the topology: {0}".Fmt(nodeTypeName));
            }
            // Duplicates by (Type, LogicalName) keep their first entry. Each later one is logged
            // and removed from the shared node type, so other nodes of the same type see the
            // pruned list. Example: [A/x, B/y, A/x] logs once and leaves [A/x, B/y].
            nodeType.Services.GroupBy(a => new {a.Type, a.LogicalName}).Where(a => a.Count() > 1).Each(group => group.Skip(1).Each(service =>
                                                                                                                                        {
                                                                                                                                            Logger.Write(MicrokernelLogs.DuplicatedTopologicalServiceDetected, service.Type, service.LogicalName);
                                                                                                                                            nodeType.Services.Remove(service);
                                                                                                                                        }));
            return nodeType.Services.Select(service => ResolveService(service, topology, pluginDescriptors)).ToList();
        }

        /// <summary>
        /// Given a service, find all matching services in the topology and list all applicable plugins for it. If a service type is not included in the topology,
        /// it is dynamically added for registration of possible runtime plugins, plugins discovered after the host has been launched.
        /// </summary>
        /// <param name="service">The service to find matching service in the topology.</param>
        /// <returns>A service aggregated with plugins, if any.</returns>
        [NotNull]
        private static ResolvedService ResolveService(Service service, TopologyData topology, IList<PluginDescriptor> pluginDescriptors)
        {
            var serviceTypeName = service.Type;
            var serviceType = topology.ServiceTypes.FirstOrDefault(s => s.Type == serviceTypeName);
            //Add the service type in the topology if this service type is not in the topology. This may happen if a service type
            //does not have a plugin set assigned to it in the topology, so plugins of its type would never be resolved.
            if (serviceType == null)
            {
                // The created type is stored in topology.ServiceTypes, so later services of the
                // same type reuse it instead of creating another.
                serviceType = new ServiceType(serviceTypeName);
                serviceType.PluginSets.Add(new PluginSet(false, null, serviceTypeName));
                topology.ServiceTypes.Add(serviceType);
            }

            // The set collapses a descriptor matched by several including plugin sets into one
            // entry.
            var resolvedPluginDescriptors = new HashSet<PluginDescriptor>();
            // Plugin sets apply in order: an excluding set removes only what earlier sets added,
            // and a later including set can add it back. Example: set 1 includes tag ui and set 2
            // excludes id Foo, so Foo is dropped even when tagged ui.
            foreach (var pluginSet in serviceType.PluginSets)
            {
                var set = pluginSet;
                foreach (var descriptor in pluginDescriptors.Where(d => IsMatch(d, set)))
                {
                    if (pluginSet.Exclude)
                    {
                        resolvedPluginDescriptors.Remove(descriptor);
                        continue;
                    }
                    resolvedPluginDescriptors.Add(descriptor);
                }
            }
            return new ResolvedService
                       {
                           Service = service,
                           Plugins = resolvedPluginDescriptors
                       };
        }

        private static bool IsMatch(PluginDescriptor descriptor, PluginSet pluginSet)
        {
            // All three criteria must hold, and each treats an empty criterion in the set as
            // matching every descriptor.
            return MatchesPluginId(descriptor, pluginSet) && MatchesPluginServiceType(descriptor, pluginSet) && MatchesPluginTags(descriptor, pluginSet);
        }

        private static bool MatchesPluginTags(PluginDescriptor descriptor, PluginSet pluginSet)
        {
            if (pluginSet.Tags.Count == 0)
            {
                return true;
            }
            // Once tags are required, a descriptor without a PluginTagsAttribute can never match;
            // otherwise one tag accepted by HasTag is enough.
            var tagsAttribute = descriptor.GetMetaDataAttribute<PluginTagsAttribute>();
            if (tagsAttribute == null)
            {
                return false;
            }
            return tagsAttribute.Tags.Any(pluginSet.HasTag);
        }

        private static bool MatchesPluginServiceType(PluginDescriptor descriptor, PluginSet pluginSet)
        {
            if (string.IsNullOrWhiteSpace(pluginSet.ServiceType))
            {
                return true;
            }
            var serviceTypeMetadata = descriptor.GetMetaDataAttribute<PluginServiceTypeAttribute>();
            // The comparison uses the invariant culture and ignores case, so a set's service type
            // "printer" matches metadata "Printer".
            return serviceTypeMetadata != null && serviceTypeMetadata.ServiceType.Equals(pluginSet.ServiceType, StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool MatchesPluginId(PluginDescriptor descriptor, PluginSet pluginSet)
        {
            if (pluginSet.Ids.Count == 0)
            {
                return true;
            }
            // Ids are upper-cased on both sides, so an id matches either the assembly file or the
            // short name regardless of case; e.g. id myplugin.dll matches AssemblyFile
            // MyPlugin.dll.
            var pluginId = descriptor.AssemblyFile.ToUpperInvariant();
            var shortName = descriptor.ShortName.ToUpperInvariant();
            return pluginSet.Ids.Select(id => id.ToUpperInvariant()).Any(id => id == pluginId || id == shortName);
        }

        /// <summary>
        /// Resolves the destinations of all routes that start at the given instance.
        /// </summary>
        /// <returns>The destinations of the routes leaving the instance.</returns>
        private static ISet<string> ResolveRoutes(Instance instance, IEnumerable<Route> routes)
        {
            // Route origins are compared to the instance name exactly and case-sensitively; the
            // set merges duplicate destinations, so two routes to B yield a single B.
            return new HashSet<string>(routes.Where(a => a.From == instance.Name).Select(a => a.To));
        }

        /// <summary>
        /// Resolves plugins whose metadata marks them as infrastructure plugins.
        /// </summary>
        private static ISet<PluginDescriptor> ResolvePlugins(IEnumerable<PluginDescriptor> pluginDescriptors)
        {
            // Only the presence of InfrastructurePluginAttribute counts; its contents are not
            // inspected.
            return new HashSet<PluginDescriptor>(pluginDescriptors.Where(p => p.GetMetaDataAttribute<InfrastructurePluginAttribute>() != null));
        }

        public ResolvedEndpoint ResolveEndpoint(string endpointId, string hardwareTypeName, TopologyData topologyData)
        {
            // Ids match case-insensitively, and the last matching endpoint wins when ids repeat;
            // an unknown id yields null rather than an exception.
            var endpoint = topologyData.EndpointCollection.Endpoints.LastOrDefault(a => a.Id.Equals(endpointId, StringComparison.InvariantCultureIgnoreCase));
            if (endpoint == null)
            {
                return null;
            }

            //parameters from EndpointCollection and Endpoint are then merged, Endpoint parameters having precedence over EndpointCollection parameters
            var parameters = new Dictionary<string, string>();
            // Example: collection {Timeout=5, Mode=a} and endpoint {Mode=b} end as {Timeout=5,
            // Mode=b}.
            topologyData.EndpointCollection.Parameters.Except(endpoint.Parameters).Concat(endpoint.Parameters).Each(a => parameters[a.Key] = a.Value);

            // Hardware types with blank names are skipped before the case-insensitive comparison.
            // When nothing matches, HardwareType stays null and the peripherals resolve without
            // hardware-type defaults.
            var hardwareType = topologyData.HardwareTypes.Where(a => a.Name.IsNotNullOrWhiteSpace())
                .FirstOrDefault(a => a.Name.Equals(hardwareTypeName, StringComparison.InvariantCultureIgnoreCase));

            return new ResolvedEndpoint
                       {
                           Endpoint = endpoint,
                           HardwareType = hardwareType,
                           Parameters = parameters,
                           Peripherals = ResolveEndpointPeripherals(hardwareType, endpoint),
                       };
        }
    }
}
