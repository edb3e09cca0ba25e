/*
 * A sale event that records a tender with a numeric ID, a name, a face value and an amount, along
 * with card and cashless identifiers held as strings. faceValue and tenderAmount are separate
 * doubles, and nothing here ties one to the other. IEventsDetail collects these in its
 * Ev_AddTender list.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_AddTender : ISaleEvent
    {
        int tenderID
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
        double tenderAmount
        {
            get;
            set;
        }
        String baseAction
        {
            get;
            set;
        }
        bool persisted
        {
            get;
            set;
        }
        String cardProviderID
        {
            get;
            set;
        }
        String cashlessData
        {
            get;
            set;
        }
        String cashlessTransactionID
        {
            get;
            set;
        }
        bool preAuthozation
        {
            get;
            set;
        }
    }
}
