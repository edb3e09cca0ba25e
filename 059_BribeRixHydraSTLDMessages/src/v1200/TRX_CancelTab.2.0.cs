/*
 * A concrete message built from auto-properties: a tabNumber string plus the time, regId, tld and
 * node members that v1000.IEvent declares. Nothing initializes them, so every property reads null
 * until a sender sets it.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_CancelTab : ITRX_CancelTab
    {
        public String tabNumber
        {
            get;
            set;
        }
        public String time
        {
            get;
            set;
        }
        public String regId
        {
            get;
            set;
        }
        public BribeRix.Hydra.STLD.Messages.v1000.ITLD tld
        {
            get;
            set;
        }
        public BribeRix.Hydra.STLD.Messages.v1000.INode node
        {
            get;
            set;
        }

    }
}
