/*
 * Same shape as ITRX_AdjustGTotal but for void amounts: pos and pod strings plus newVoidAmount and
 * currentVoidAmount as doubles.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_AdjustVoidAmount : IEvent, NServiceBus.IMessage
    {
        String pos
        {
            get;
            set;
        }
        String pod
        {
            get;
            set;
        }
        double newVoidAmount
        {
            get;
            set;
        }
        double currentVoidAmount
        {
            get;
            set;
        }
    }
}
