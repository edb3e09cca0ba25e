using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Framework.Microkernel.Network
{
    /// <summary>
    /// What an instance announces about itself on the "__MkInstAnnounce" topic of the message hub:
    /// its HTTP prefix, database port, plugins, subscribed topics and failover state. The plain
    /// topic lists are kept for older instances.
    /// </summary>
    public class InstanceAnnouncementMessage : MessageBase
    {
        public const string AnnouncementTopic = "__MkInstAnnounce";

        public InstanceAnnouncementMessage() : base(AnnouncementTopic)
        {
            MessageVersion = 1;
            SubscribedTopics = new string[0];
            ForwardingSubscribedTopics = new string[0];
            SubscribedTopicsWithFilters = new Dictionary<string, IEnumerable<JObject>>();
            ForwardingSubscribedTopicsWithFilters = new Dictionary<string, IEnumerable<JObject>>();
            Plugins = new RemotePlugin[0];
        }

        public int MessageVersion { get; set; }
        public string InstanceName { get; set; }
        public string HttpPrefix { get; set; }
        public int DatabasePort { get; set; }
        public IEnumerable<RemotePlugin> Plugins { get; set; }
        public IEnumerable<string> SubscribedTopics { get; set; }
        public IDictionary<string, IEnumerable<JObject>> SubscribedTopicsWithFilters { get; set; }
        public IEnumerable<string> ForwardingSubscribedTopics { get; set; }
        public IDictionary<string, IEnumerable<JObject>> ForwardingSubscribedTopicsWithFilters { get; set; }
        public string FailoverForInstance { get; set; }
        public bool IsFailoverPromoted { get; set; }
        public DateTime? FailoverPromotedAt { get; set; }
        public bool IsManuallyPromoted { get; set; }
    }
}
