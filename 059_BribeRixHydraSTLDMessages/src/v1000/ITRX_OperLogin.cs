/*
 * A bus event recording a crew member's login with an int id and security level, a name, pod and
 * remotePOD strings, and an autoLogin flag. ITRX_OperLogout shares crewId and crewName.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_OperLogin : IEvent, NServiceBus.IMessage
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
        int crewSecurityLevel
        {
            get;
            set;
        }
        String pod
        {
            get;
            set;
        }
        String remotePOD
        {
            get;
            set;
        }
        bool autoLogin
        {
            get;
            set;
        }

    }
}
