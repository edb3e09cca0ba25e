/*
 * The in-sale counterpart of ITRX_GetAuthorization. It is a sale event, with index and time in
 * place of IEvent's header, and it adds an action string and holds managerID as a string rather
 * than an int. IEventsDetail lists these under TRX_GetAuthorization.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_GetAuthorizationInSale : ISaleEvent
    {
        String action
        {
            get;
            set;
        }
        String managerID
        {
            get;
            set;
        }
        String managerName
        {
            get;
            set;
        }
        int securityLevel
        {
            get;
            set;
        }
        String expirationDate
        {
            get;
            set;
        }
        String password
        {
            get;
            set;
        }
        bool isLogged
        {
            get;
            set;
        }
    }
}
