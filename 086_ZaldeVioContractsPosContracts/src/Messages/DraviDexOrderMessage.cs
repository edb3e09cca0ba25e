/*
 * Pub/sub message that carries one DraviDexOrder together with the monitor side it belongs to,
 * sent under the DraviDexOrderMessage topic.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    [Serializable]
    public class DraviDexOrderMessage : MessageBase
    {
        public const string DefaultTopic = "DraviDexOrderMessage";

        public DraviDexOrderMessage() :  base(DefaultTopic) {    }

        public string MonitorSide;
        public DraviDexOrder Message;
    }
}
