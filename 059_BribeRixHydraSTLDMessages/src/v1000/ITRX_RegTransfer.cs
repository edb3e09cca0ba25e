/*
 * A bus event with operType and transferType strings, a tender id and name, and faceValue and
 * amount as doubles. Here tenderId is a string, whereas IEv_AddTender types tenderID as int, so
 * mapping between the two needs a conversion.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_RegTransfer : IEvent, NServiceBus.IMessage
    {
        String operType
        {
            get;
            set;
        }
        String transferType
        {
            get;
            set;
        }
        String tenderId
        {
            get;
            set;
        }
        String tenderName
        {
            get;
            set;
        }
        double faceValue
        {
            get;
            set;
        }
        double amount
        {
            get;
            set;
        }
    }
}
