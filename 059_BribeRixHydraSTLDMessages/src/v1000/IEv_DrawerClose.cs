/*
 * A bus event carrying totalOpenTime as a long, in a unit this code does not fix, plus an
 * unauthorized string.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_DrawerClose : IEvent, NServiceBus.IMessage
    {
        long totalOpenTime
        {
            get;
            set;
        }
        String unauthorized
        {
            get;
            set;
        }
    }
}
