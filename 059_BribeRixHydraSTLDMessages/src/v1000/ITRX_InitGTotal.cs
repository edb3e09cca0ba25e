/*
 * A bus event carrying its amount as a string, not a double.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_InitGTotal : IEvent, NServiceBus.IMessage
    {
        String amount
        {
            get;
            set;
        }

    }
}
