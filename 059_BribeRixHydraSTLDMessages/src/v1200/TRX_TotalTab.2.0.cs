/*
 * A concrete message with a tab number, its timestamp and a tabStatus string, plus the time,
 * regId, tld and node header members. No status values are defined here, so any text is accepted,
 * and every property starts as null.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_TotalTab : ITRX_TotalTab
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
        public String tabStatus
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
