/*
 * Pub/sub message that carries a tag id, a Track flag and order details. The parameterless
 * constructor hands DefaultTopic to MessageBase, so every instance is published under that topic.
 */
using ZaldeVio.Framework.InternalServices.PubSub;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TableLocator
{
    [Serializable]
    public class TableLocatorMessage : MessageBase
    {
        public const string DefaultTopic = "TableLocatorMessage";

        [DataMember]
        public string TagId { get; set; }

        [DataMember]
        public bool Track { get; set; }

        [DataMember]
        public string OrderKey { get; set; }

        [DataMember]
        public string OrderNumber { get; set; }

        [DataMember]
        public string OrderCode { get; set; }

        [DataMember]
        public string FulfillmentType { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        /// <summary>
        /// POS ids are strings here, while OrderInfo holds them as int.
        /// </summary>
        [DataMember]
        public string PosIdOrderTaker { get; set; }

        [DataMember]
        public string PosIdTender { get; set; }

        /// <summary>
        /// BusinessDay, SaleDate, SaleTime and ServeTime have no [DataMember] attribute, unlike the
        /// members above.
        /// </summary>
        public string BusinessDay { get; set; }

        public string SaleDate { get; set; }

        public string SaleTime { get; set; }

        public string ServeTime { get; set; }

        public TableLocatorMessage()
            : base(DefaultTopic)
        {
        }
    }
}
