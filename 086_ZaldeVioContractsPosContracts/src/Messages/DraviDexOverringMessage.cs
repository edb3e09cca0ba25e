/*
 * Pub/sub message that names a monitor side and an order key. Unlike DraviDexOrderMessage, it
 * carries only the key and not the order itself.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    [Serializable]
    public class DraviDexOverringMessage : MessageBase
    {
        public const string DefaultTopic = "DraviDexOverringMessage";

        public DraviDexOverringMessage() : base(DefaultTopic) { }

        public string MonitorSide;
        public string OrderKey;
    }
}
