/*
 * A bus event with crewId and crewName as in ITRX_OperLogin, plus an autoLogout flag.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_OperLogout : IEvent, NServiceBus.IMessage
    {
        int crewId
        {
            get;
            set;
        }
        String crewName
        {
            get;
            set;
        }
        bool autoLogout
        {
            get;
            set;
        }
    }
}
