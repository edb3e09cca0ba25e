/*
 * Holds a whole topology: areas, node types, service types, hardware types, routes, instances and
 * an endpoint collection. FromXml reads each list from its own container element and ToXml writes
 * them back in the same layout, so a round trip keeps the list contents. The lists are exposed as
 * live ICollection views, so callers add and remove entries directly. CreateDefault builds a
 * topology that holds a single instance and nothing else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Framework.InternalServices.Topology
{
	public class TopologyData
	{
		public static readonly XName TopologyTag = "Topology";
		public static readonly XName AreasContainerTag = "Areas";
		public static readonly XName NodeTypesContainerTag = "NodeTypes";
		public static readonly XName ServiceTypesContainerTag = "ServiceTypes";
		public static readonly XName HardwareTypescContainerTag = "HardwareTypes";
		public static readonly XName RoutesContainerTag = "Routes";
		public static readonly XName InstancesContainerTag = "Instances";

		private readonly List<Area> _areas = new List<Area>();
		private readonly List<NodeType> _nodeTypes = new List<NodeType>();
		private readonly List<ServiceType> _serviceTypes = new List<ServiceType>();
		private readonly List<HardwareType> _hardwareTypes = new List<HardwareType>();
		private readonly List<Route> _routes = new List<Route>();
		private readonly List<Instance> _instances = new List<Instance>();

		/// <summary>
		/// Not readonly, because FromXml swaps it out when the XML has an endpoint collection;
		/// otherwise the empty default stays.
		/// </summary>
		private EndpointCollection _endpointCollection = new EndpointCollection();

		public ICollection<Area> Areas
		{
			get { return _areas; }
		}

		public ICollection<NodeType> NodeTypes
		{
			get { return _nodeTypes; }
		}

		public ICollection<ServiceType> ServiceTypes
		{
			get { return _serviceTypes; }
		}

		public ICollection<HardwareType> HardwareTypes
		{
			get { return _hardwareTypes; }
		}

		public ICollection<Route> Routes
		{
			get { return _routes; }
		}

		public ICollection<Instance> Instances
		{
			get { return _instances; }
		}

		public EndpointCollection EndpointCollection
		{
			get { return _endpointCollection; }
		}

		/// <summary>
		/// The root element's own name is not checked; only its named children are read.
		/// </summary>
		public static TopologyData FromXml(XElement element)
		{
			var data = new TopologyData();

			// A missing container element leaves that list empty instead of failing, so partial
			// topology XML loads.
			AddToList(element, AreasContainerTag, Area.AreaTag, data._areas, Area.FromXml);
			AddToList(element, NodeTypesContainerTag, NodeType.NodeTypeTag, data._nodeTypes, NodeType.FromXml);
			AddToList(element, ServiceTypesContainerTag, ServiceType.ServiceTypeTag, data._serviceTypes, ServiceType.FromXml);
			AddToList(element, HardwareTypescContainerTag, HardwareType.HardwareTypeTag, data._hardwareTypes, HardwareType.FromXml);
			AddToList(element, RoutesContainerTag, Route.RouteTypeTag, data._routes, Route.FromXml);
			AddToList(element, InstancesContainerTag, Instance.InstanceTag, data._instances, Instance.FromXml);

			// The endpoint collection is a direct child of the root, not wrapped in a container
			// like the lists.
			var endpointCollection = element.Element(Topology.EndpointCollection.EndpointCollectionTag);

			if(endpointCollection != null)
			{
				data._endpointCollection = Topology.EndpointCollection.FromXml(endpointCollection);
			}

			return data;
		}

		public XElement ToXml()
		{
			// Container elements are always written, even when empty, so the output always has all
			// six containers plus the endpoint collection.
			return new XElement(TopologyTag,
				new XElement(AreasContainerTag, _areas.Select(a => a.ToXml())),
				new XElement(NodeTypesContainerTag, _nodeTypes.Select(a => a.ToXml())),
				new XElement(ServiceTypesContainerTag, _serviceTypes.Select(a => a.ToXml())),
				new XElement(HardwareTypescContainerTag, _hardwareTypes.Select(a => a.ToXml())),
				new XElement(RoutesContainerTag, _routes.Select(a => a.ToXml())),
				new XElement(InstancesContainerTag, _instances.Select(a => a.ToXml())),
				_endpointCollection.ToXml()
				);
		}

		public static TopologyData CreateDefault(string instanceName)
		{
			// The collection initializer calls Add on the existing read-only Instances list; it
			// does not replace the list.
			var data = new TopologyData
			{
				Instances = {new Instance(instanceName, null, null, null)}
			};
			return data;
		}

		private static void AddToList<T>(XElement root, XName containerTag, XName elementsTag, List<T> list, Func<XElement, T> fromXml)
		{
			// Only the first matching container is read, and elements named anything other than
			// elementsTag inside it are skipped.
			var containingElement = root.Element(containerTag);
			if(containingElement != null)
			{
				// AddRange enumerates the lazy Select at once, so any parsing exception from
				// fromXml is thrown here, during FromXml.
				list.AddRange(containingElement.Elements(elementsTag).Select(fromXml));
			}
		}
	}
}
