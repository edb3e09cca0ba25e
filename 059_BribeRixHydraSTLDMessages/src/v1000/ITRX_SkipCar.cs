using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// A drive-through car was skipped. Carries only the common time, register, header and node fields.
    /// </summary>
    public interface ITRX_SkipCar : IEvent, NServiceBus.IMessage
    {
    }
}
