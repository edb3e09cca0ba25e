/*
 * A bus message that adds only a type string to IEvent's header fields.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_POSShutDown : IEvent, NServiceBus.IMessage
    {
        String type
        {
            get;
            set;
        }

    }
}
