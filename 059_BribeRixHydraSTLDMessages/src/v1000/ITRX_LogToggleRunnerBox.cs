/*
 * A bus event naming a manager by id, name and level, all three as strings, unlike the int id and
 * level in ITRX_GetAuthorization.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_LogToggleRunnerBox : IEvent, NServiceBus.IMessage
    {
        String managerId
        {
            get;
            set;
        }
        String managerName
        {
            get;
            set;
        }
        String securiryLevel
        {
            get;
            set;
        }

    }
}
