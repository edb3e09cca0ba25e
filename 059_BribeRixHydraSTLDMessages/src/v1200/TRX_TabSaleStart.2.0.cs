/*
 * A concrete message with a tab number and a startTimestamp string plus the v1000.IEvent-style
 * time, regId, tld and node. startTimestamp is unparsed text, and every property starts as null.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_TabSaleStart : ITRX_TabSaleStart
    {
        public String tabNumber
        {
            get;
            set;
        }
        public String startTimestamp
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
