/*
 * A bus event carrying a new date and time as a single string.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_FPChangePosDateTime : IEvent, NServiceBus.IMessage
    {
        String newDateTime
        {
            get;
            set;
        }

    }
}
