/*
 * A bus event recording manager id, name, security level, expiration date, password and an
 * isLogged flag. Unlike ITRX_GetAuthorizationInSale, it is a bus message rather than a sale event,
 * and it types managerId as int.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_GetAuthorization : IEvent, NServiceBus.IMessage
    {
        int managerId
        {
            get;
            set;
        }
        String managerName
        {
            get;
            set;
        }
        int securiryLevel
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
