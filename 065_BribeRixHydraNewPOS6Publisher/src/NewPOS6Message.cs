/*
 * Immutable parsed form of one raw NewPOS6 message. The constructor keeps the transport endpoints
 * and the raw text, then parses according to the message type. Order messages get their order
 * attributes, an all-voided flag and an optional external order id. COD service messages get a
 * name, id, version and an XDocument, and any other type gets only an XElement. Fields that belong
 * to other types stay null or false.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class NewPOS6Message
    {
        public readonly IPAddress SourceIP;
        public readonly int SourcePort;
        public readonly IPAddress DestinationIP;
        public readonly int DestinationPort;
        public readonly string Message;
        public readonly string OrderState;
        public readonly string WorkStation_Id;
        public readonly string PODType;
        public readonly string OrderSeqNo;
        public readonly string ProductionSide;
        public readonly bool IsAllItemVoided;
        public readonly string AssemblyMonitorId;
        public readonly string ExternalOrderId;
        public readonly NewPOS6MessageType MessageType;
        public readonly string Name;
        public readonly string ID;
        public readonly string Version;
        public readonly XDocument MessageXML;
        public readonly XElement MessageElement;

        public NewPOS6Message(IPAddress sourceIP, int sourcePort, IPAddress destinationIP, int destinationPort, string message, NewPOS6MessageType type)
        {
            SourceIP = sourceIP;
            SourcePort = sourcePort;
            DestinationIP = destinationIP;
            DestinationPort = destinationPort;
            Message = message;
            MessageType = type;
            if (type == NewPOS6MessageType.Order)
            {
                OrderState = ParsingUtil.GetAttribute(message, "OrderState");
                WorkStation_Id = ParsingUtil.GetAttribute(message, "WorkStation_Id");
                PODType = ParsingUtil.GetAttribute(message, "PODType");
                OrderSeqNo = ParsingUtil.GetAttribute(message, "OrderSeqNo");
                ProductionSide = ParsingUtil.GetAttribute(message, "ProductionSide");
                IsAllItemVoided = GetIsAllItemVoided();
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops the parser from fetching external DTDs or entities
                // while it loads the order XML.
                doc.XmlResolver = null;
                doc.LoadXml(message);
                // ExternalOrderId is set only if this Info element exists and has a value
                // attribute; otherwise it stays null, and ORBPublisher then builds the display
                // number from the register and the sequence number.
                XmlNode customEntryNode = doc.SelectSingleNode("/eCOCsaleInfo/Header/CustomInfo/Info[@name='externalOrderId']");
                if (customEntryNode != null && customEntryNode.Attributes != null)
                {
                    XmlAttribute valueAttribute = customEntryNode.Attributes["value"];
                    if (valueAttribute != null)
                    {
                        ExternalOrderId = valueAttribute.Value;
                    }
                }
            }
            else if (type == NewPOS6MessageType.CODService)
            {
                Name = ParsingUtil.GetAttribute(message, "name");
                ID = ParsingUtil.GetAttribute(message, "id");
                Version = ParsingUtil.GetAttribute(message, "version");
                // Parsed into a full document so the COD handlers can query Header, Section, Order
                // and Tender elements; malformed XML throws here.
                MessageXML = XDocument.Parse(message);
            }
            else
            {
                MessageElement = XElement.Parse(message);
            }
        }

        /// <summary>
        /// Used when the source is identified by an assembly monitor id rather than by endpoints.
        /// The addresses are IPAddress.None and the ports 0, and both publishers use this id in
        /// place of their port mappings.
        /// </summary>
        public NewPOS6Message(string AssemblyMonitorId, string message, NewPOS6MessageType type) : this(IPAddress.None, 0, IPAddress.None, 0, message, type)
        {
            this.AssemblyMonitorId = AssemblyMonitorId;
        }


        private bool GetIsAllItemVoided()
        {
            int[] qtyCollection = ParsingUtil.GetAllIntAttribute(Message, "Qty");
            int[] qtyVoidCollection = ParsingUtil.GetAllIntAttribute(Message, "QtyVoided");
            // An order counts as fully voided when the summed quantities match, e.g. Qty 2 and 1
            // with QtyVoided 2 and 1 gives 3 == 3. If both arrays are empty, both sums are 0 and
            // the result is true.
            return (qtyCollection.Sum() == qtyVoidCollection.Sum());
        }
        public override string ToString()
        {
            return String.Format("SeqNo: {0}, State: {1}, Port: {2}", OrderSeqNo, OrderState, DestinationPort);
        }
    }
}
