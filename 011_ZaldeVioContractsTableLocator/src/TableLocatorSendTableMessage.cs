/*
 * Pub/sub message, bound to DefaultTopic through the base constructor, that pairs a tag id with a
 * table id and customer readiness status; only TagId is marked [DataMember].
 */
using ZaldeVio.Framework.InternalServices.PubSub;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TableLocator
{
    [Serializable]
    public class TableLocatorSendTableMessage:MessageBase
    {
        public const string DefaultTopic = "TableLocatorSendTableMessage";

        [DataMember]
        public string TagId { get; set; }

        public string TableId { get; set; }

        public string CustomerReadinessStatus { get; set; }

        public TableLocatorSendTableMessage()
            : base(DefaultTopic)
        {
        }
    }
}
