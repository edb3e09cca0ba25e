/*
 * A concrete message carrying a tab number, a waveOrderKey, a full v1000 IOrder and the time,
 * regId, tld and node header members. Its members are the same as those of TRX_TabAddAdjustment,
 * so only the class distinguishes the two.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_TabSaleAddWave : ITRX_TabSaleAddWave
    {
        public String tabNumber
        {
            get;
            set;
        }
        public String waveOrderKey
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
