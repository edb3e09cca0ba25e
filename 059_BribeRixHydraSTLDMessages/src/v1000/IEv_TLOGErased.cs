using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// The transaction log was erased. Carries only the common time, register, header and node fields.
    /// </summary>
    public interface IEv_TLOGErased : IEvent, NServiceBus.IMessage
    {
    }
}
