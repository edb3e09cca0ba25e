/*
 * A bus event carrying pos and pod strings with newGTotal and currentGTotal as doubles. Any
 * difference between the two is left for the receiver to compute.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_AdjustGTotal : IEvent, NServiceBus.IMessage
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
        double newGTotal
        {
            get;
            set;
        }
        double currentGTotal
        {
            get;
            set;
        }
    }
}
