/*
 * Base for bus events. It extends NServiceBus.IMessage, so implementers can be sent on the bus,
 * and it adds a time string, a regId, an ITLD header and an INode. The bus messages in this
 * namespace inherit these four members from it.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEvent : NServiceBus.IMessage
    {
        String time
        {
            get;
            set;
        }
        String regId
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.ITLD tld
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.INode node
        {
            get;
            set;
        }
    }
}
