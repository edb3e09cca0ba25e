/*
 * A concrete message carrying only a tab number plus the time, regId, tld and node header members.
 * Unlike TRX_TabAddAdjustment, it has no waveOrderKey or order, and every property starts as null.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_TabCancelAdjustment : ITRX_TabCancelAdjustment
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
