/*
 * Carries a ProductionOrder and the queue it came from, serialized under the OrderRequest name for
 * both the XML and the data-contract serializers. Order stays null until assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    [Serializable]
    [XmlRoot(ElementName = "OrderRequest")]
    [DataContract(Name = "OrderRequest")]
    public class OrderRequest
    {
        public OrderRequest()
        {
        }

        [DataMember (Name = "QueueSource")]    
        public string QueueSource { get; set; }
    
        [DataMember (Name="Order")]
        [XmlElement("Order")]
        public ProductionOrder Order {get; set;}
    }
}
