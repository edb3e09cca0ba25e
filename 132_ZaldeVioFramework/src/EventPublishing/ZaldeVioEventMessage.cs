/*
 * Pub/sub message for the fixed topic "ZaldeVioEvent". It carries an EventContent plus
 * InstanceName, PluginName, Node and LogicalName strings, all left unset (null) until the
 * publisher assigns them.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Framework.EventPublishing
{
    [Serializable]
    public class ZaldeVioEventMessage : MessageBase
    {
        public const string DefaultTopic = "ZaldeVioEvent";
        public ZaldeVioEventMessage() : base(DefaultTopic) { }


        public string InstanceName { get; set; }

        public string PluginName { get; set; }

        public string Node { get; set; }

        public string LogicalName { get; set; }

        public EventContent EventContent { get; set; }

    }
}
