using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// The cash drawer was opened without a sale. Carries only the common time, register, header and node fields.
    /// </summary>
    public interface ITRX_UnaDrawerOpening : IEvent, NServiceBus.IMessage
    {
    }
}
