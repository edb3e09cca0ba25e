/*
 * A concrete message with auto-properties for a device id, a tab number and its timestamp, plus
 * time, regId, tld and node as in v1000.IEvent. Its interface is written out with the full v1200
 * namespace, the same namespace the class is declared in. Every property starts as null.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_HoldTabNumber : BribeRix.Hydra.STLD.Messages.v1200.ITRX_HoldTabNumber
    {
        public String deviceId
        {
            get;
            set;
        }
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
