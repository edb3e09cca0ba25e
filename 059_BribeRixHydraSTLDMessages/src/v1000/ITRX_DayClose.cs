/*
 * Adds a businessDate string to IEvent's header, separate from ITLD's own businessDate.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_DayClose : IEvent, NServiceBus.IMessage
    {
        String businessDate
        {
            get;
            set;
        }
    }
}
