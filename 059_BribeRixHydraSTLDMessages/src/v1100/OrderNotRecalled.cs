/*
 * Reads key, major, minor and totalAmount from an XML element's attributes, all as strings. A
 * missing attribute leaves its property null, and totalAmount stays unparsed text.
 */
using System;
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1100
{
    public class OrderNotRecalled : IOrderNotRecalled
    {
        public OrderNotRecalled(XElement orderNotRecalled)
        {
            key = (string)orderNotRecalled.Attribute("key");
            major = (string)orderNotRecalled.Attribute("major");
            minor = (string)orderNotRecalled.Attribute("minor");
            totalAmount = (string)orderNotRecalled.Attribute("totalAmount");
        }

        public string key { get; set; }
        public string major { get; set; }
        public string minor { get; set; }
        public string totalAmount { get; set; }
    }
}
