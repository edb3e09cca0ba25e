/*
 * Reads the source and destination register of a remote POS change from custom data.
 * PosRemoteChangeReduce parses a CDATA payload into a PosRemoteChangeItem, and PosRemoteChange
 * copies its two values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class PosRemoteChange
    {
        public string Origin { get; }

        public string Destination { get; }

        public PosRemoteChange(ICustomDataMap mapper)
        {
            // With no CDATA payload the reducer yields the default item, so both Origin and
            // Destination end up null.
            var changes = mapper.Reduce<PosRemoteChangeReduce> ().Value;

            Origin = changes.Origin;
            Destination = changes.Destination;
        }
    }

    public struct PosRemoteChangeItem
    {
        public PosRemoteChangeItem (string origin, string destination)
        {
            Origin = origin;
            Destination = destination;
        }
        
        public string Origin { get; }

        public string Destination { get; }
    }

    public class PosRemoteChangeReduce : Reducer<PosRemoteChangeItem>
    {
        public PosRemoteChangeReduce(IMapper mapper) : base(mapper) {}

        protected override PosRemoteChangeItem Reduce (IEnumerable<XElement> elements)
        {
            // Takes the direct CDATA child nodes and wraps each text in a root element so sibling
            // tags parse as one document, e.g. "<regSrc>1</regSrc><regDst>2</regDst>" gives Origin
            // "1" and Destination "2". FirstOrDefault stops after the first payload, so later ones
            // are never parsed; malformed XML throws XmlException and a payload lacking regSrc or
            // regDst throws NullReferenceException.
            return elements.Nodes ()
                    .OfType<XCData> ()
                    .Select (selector: c => XElement.Parse (string.Format ("<root>{0}</root>", c.Value)))
                    .Select (
                        selector: c => new PosRemoteChangeItem (
                            origin: c.Element ("regSrc").Value,
                            destination: c.Element ("regDst").Value
                        )
                    ).FirstOrDefault ();
        }
    }
}
