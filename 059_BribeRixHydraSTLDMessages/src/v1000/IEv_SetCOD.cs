/*
 * A bus event rather than a sale event, carrying pod, workingMode and cod as three plain strings.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SetCOD : IEvent, NServiceBus.IMessage
    {
        String pod
        {
            get;
            set;
        }
        String workingMode
        {
            get;
            set;
        }
        String cod
        {
            get;
            set;
        }
    }
}
