using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Topology.Elements
{
    /// <summary>
    /// Wraps and provides a services API to the services topology element. 
    /// So it is possible to access the services topology element using a 
    /// a services API instead of directly dealing with the underlying XML.
    /// This type is intend to be the foundation to the services API. 
    /// It supports services topology data querying as well as changing the topology element.
    /// It can also provides data changed notification using events.
    /// </summary>
    [Export(typeof (IEndpointsElement))]
    [Export(typeof (ITopologyElement))]
    public class EndpointsElement : TopologyElementBase, IEndpointsElement
    {
        /// <summary>
        /// Creates a new endpoints element.
        /// </summary>
        public EndpointsElement() : base("Endpoints") {}

        /// <summary>
        /// Updates the peripherals related to the specified endpoint.
        /// </summary>
        /// <param name="endpointId">Endpoint identifier.</param>
        /// <param name="endpointPeripherals">Endpoint peripherals.</param>
        public void UpdateEndpointPeripherals(string endpointId, [NotNull] IEnumerable<EndpointPeripheral> endpointPeripherals)
        {
            // The element's own file is tried first; the combined topology file is written only
            // when that file is missing or lacks the endpoint.
            string outputTopologyFilePath = Path.Combine(SystemProperties.Get(DefaultSystemProperties.DataFolder), SystemProperties.Get(DefaultSystemProperties.TopologyFile));
            string customElementFilePath = Path.Combine(SystemProperties.Get(DefaultSystemProperties.DataFolder), Name + ".xml");
            // Both files resolve against the data folder, so the element file is "Endpoints.xml"
            // beside the topology file.
            if (!UpdateEnpointPeripheralsAtFile(new FileInfo(customElementFilePath), endpointId, endpointPeripherals))
            {
                UpdateEnpointPeripheralsAtFile(new FileInfo(outputTopologyFilePath), endpointId, endpointPeripherals);
            }
        }

        private bool UpdateEnpointPeripheralsAtFile(FileInfo file, string endpointId, IEnumerable<EndpointPeripheral> endpointPeripherals)
        {
            Logger.WriteDebug($"Trying to update the endpoint {endpointId} at file: {file.Name}");

            if (!file.Exists)
            {
                Logger.WriteDebug($"File {file.Name} does not exist.");
                return false;
            }

            var topologyDocument = XElement.Load(file.FullName);
            // The file may hold the element as its root (an element file) or nested somewhere
            // below (the full topology file); both cases are accepted.
            XElement topologyElement = topologyDocument.Name.LocalName.Equals(Name, StringComparison.InvariantCultureIgnoreCase) ? topologyDocument : topologyDocument.Descendants(Name).FirstOrDefault();
            if (topologyElement == null)
            {
                Logger.WriteDebug($"Endpoint {endpointId} not found.");
                return false;
            }
            // LastOrDefault picks the last matching entry, so with duplicate ids the later one is
            // the one updated. Ids match case-insensitively.
            XElement endpoint = topologyElement.Elements().LastOrDefault(a =>
            {
                XAttribute attr = a.Attribute("id");
                return attr != null && attr.Value.Equals(endpointId, StringComparison.InvariantCultureIgnoreCase);
            });

            if (endpoint == null)
            {
                Logger.WriteDebug($"Endpoint {endpointId} not found.");
                return false;
            }

            // ToList materialises the matches before removal, since removing nodes while
            // enumerating Elements() would disturb the live sequence.
            var existingPeripherals = endpoint.Elements().Where(a => a.Name.LocalName.Equals("EndpointPeripheral", StringComparison.InvariantCultureIgnoreCase))
                .ToList();
            if (existingPeripherals.Any())
            {
                foreach (var item in existingPeripherals)
                {
                    item.Remove();
                }
            }

            // Existing peripherals are replaced, not merged: an empty input leaves the endpoint
            // with no peripherals at all.
            foreach (var endpointPeripheral in endpointPeripherals)
            {
                endpoint.Add(endpointPeripheral.ToXml());
            }

            // The whole document is written back, including any root wrapper loaded from the file.
            topologyDocument.Save(file.FullName);
            return true;
        }
    }
}
