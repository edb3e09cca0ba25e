/*
 * A concrete message with auto-properties for a tab number and its timestamp, a full v1000 IOrder,
 * and the same time, regId, tld and node members as v1000.IEvent. Nothing initializes them, so
 * order, tld and node stay null until a sender assigns them.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_CloseTab : ITRX_CloseTab
    {
        public String tabNumber
        {
            get;
            set;
        }
        public String tabTimestamp
        {
            get;
            set;
        }
        public BribeRix.Hydra.STLD.Messages.v1000.IOrder order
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
