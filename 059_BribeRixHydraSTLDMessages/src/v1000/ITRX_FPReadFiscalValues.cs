/*
 * A bus event reporting a pos string, three long counters (fiscalPrinterId, couponNumber and
 * reductionNumber) and a gTotal double.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_FPReadFiscalValues : IEvent, NServiceBus.IMessage
    {
        String pos
        {
            get;
            set;
        }
        long fiscalPrinterId
        {
            get;
            set;
        }
        long couponNumber
        {
            get;
            set;
        }
        long reductionNumber
        {
            get;
            set;
        }
        double gTotal
        {
            get;
            set;
        }
    }
}
