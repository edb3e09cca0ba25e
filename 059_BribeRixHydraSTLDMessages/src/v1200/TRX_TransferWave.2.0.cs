/*
 * A concrete message naming a source tab, a destination tab and a waveOrderKey, plus the time,
 * regId, tld and node header members. Nothing checks that the two tab numbers differ or are set,
 * and every property starts as null.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_TransferWave : ITRX_TransferWave
    {
        public String fromTabNumber
        {
            get;
            set;
        }
        public String toTabNumber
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
