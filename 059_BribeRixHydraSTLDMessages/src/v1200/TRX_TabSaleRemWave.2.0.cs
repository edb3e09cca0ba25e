/*
 * A concrete message with a tab number and a waveOrderKey but no IOrder, so the key alone
 * identifies the wave, alongside the time, regId, tld and node header members. Every property
 * starts as null.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_TabSaleRemWave : ITRX_TabSaleRemWave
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
