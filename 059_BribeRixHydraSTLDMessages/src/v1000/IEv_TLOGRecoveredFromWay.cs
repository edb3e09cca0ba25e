/*
 * A bus event that names a recovered file in its only added string.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_TLOGRecoveredFromWay : IEvent, NServiceBus.IMessage
    {
        String recoveredTLOGFile
        {
            get;
            set;
        }
    }
}
