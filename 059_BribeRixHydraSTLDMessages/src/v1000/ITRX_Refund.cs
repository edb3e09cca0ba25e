/*
 * A bus event pairing a pod string with an IOrder, the same shape as ITRX_Cashout and
 * ITRX_Overring.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_Refund : IEvent, NServiceBus.IMessage
    {
        String pod
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IOrder order
        {
            get;
            set;
        }
    }
}
