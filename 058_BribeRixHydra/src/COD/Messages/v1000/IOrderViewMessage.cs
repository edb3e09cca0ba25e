/*
 * Defines an NServiceBus message that pairs identification fields with an order header, the order
 * and its items, and a list of tenders.
 */
using NServiceBus;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    using System.Collections.Generic;

    public interface IOrderViewMessage : IMessage
    {
        string CODIdentifier { get; set; }

        string Name { get; set; }

        string ID { get; set; }

        string Version { get; set; }

        IOrderHeader Header { get; set; }

        IOrder Order { get; set; }

        List<ITender> Tender { get; set; }
    }
}
