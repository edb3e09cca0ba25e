/*
 * Stores the element's id attribute as nodeId and its nodeStatus attribute, both as strings that
 * are null when missing.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Node : INode
    {
        public Node(XElement nodeXml)
        {
            nodeId = (string)nodeXml.Attribute("id");
            nodeStatus = (string)nodeXml.Attribute("nodeStatus");
        }
        public string nodeId { get; set; }
        public string nodeStatus { get; set; }
    }
}
