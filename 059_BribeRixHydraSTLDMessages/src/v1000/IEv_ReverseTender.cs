/*
 * A sale event that mirrors IEv_AddTender's tender ID, amount, card provider and cashless
 * transaction ID, and adds a reversalTransactionID and a state string. IEventsDetail keeps these
 * in a list separate from the added tenders.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_ReverseTender : ISaleEvent
    {
        int tenderID
        {
            get;
            set;
        }
        double tenderAmount
        {
            get;
            set;
        }
        String cardProviderID
        {
            get;
            set;
        }
        String reversalTransactionID
        {
            get;
            set;
        }
        String cashlessTransactionID
        {
            get;
            set;
        }
        String state
        {
            get;
            set;
        }
    }
}
