/*
 * A bus event pairing a pod string with a full IOrder, the same shape as ITRX_Overring and
 * ITRX_Refund.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_Cashout : IEvent, NServiceBus.IMessage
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
