/*
 * A concrete message carrying a device id and a tab number plus the v1000.IEvent-style time,
 * regId, tld and node. Unlike TRX_HoldTabNumber, it has no tabTimestamp. All properties start as
 * null.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_ReleaseTabNumber : ITRX_ReleaseTabNumber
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
