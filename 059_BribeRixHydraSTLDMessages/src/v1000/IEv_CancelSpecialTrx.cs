/*
 * A bus message that adds only a type string to IEvent's common header fields.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_CancelSpecialTrx : IEvent, NServiceBus.IMessage
    {
        String type
        {
            get;
            set;
        }

    }
}
