/*
 * A bus event carrying pos and pod together with an IConfig and an IPOSConfig, so both
 * configuration groups travel in one message.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_BaseConfig : IEvent, NServiceBus.IMessage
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
        BribeRix.Hydra.STLD.Messages.v1000.IConfig config
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IPOSConfig posConfig
        {
            get;
            set;
        }
    }
}
