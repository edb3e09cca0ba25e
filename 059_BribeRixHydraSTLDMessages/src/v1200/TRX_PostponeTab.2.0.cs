/*
 * A concrete message built from auto-properties: a tabNumber string plus the time, regId, tld and
 * node members of v1000.IEvent. With no initializers, each property reads null until assigned.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_PostponeTab : ITRX_PostponeTab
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
