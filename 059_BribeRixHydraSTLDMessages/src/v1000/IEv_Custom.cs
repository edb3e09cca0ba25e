/*
 * A bus event whose whole payload is a free list of IInfo code and data string pairs.
 */
using System.Collections.Generic;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_Custom : IEvent, NServiceBus.IMessage
    {
        List<BribeRix.Hydra.STLD.Messages.v1000.IInfo> info
        {
            get;
            set;
        }

    }
}
