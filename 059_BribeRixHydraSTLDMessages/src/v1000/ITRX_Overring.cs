/*
 * A bus event pairing a pod string with a whole IOrder, shaped like ITRX_Cashout and ITRX_Refund.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_Overring : IEvent, NServiceBus.IMessage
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
