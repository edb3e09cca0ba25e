/*
 * A v2000 concrete event with the time, regId, tld and node members seen in v1000.IEvent, plus a
 * capitalised Type string and a data string. Unlike the typed v1000 messages, its payload is a
 * single data string, and this class does no parsing of either string.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v2000
{
    public class TLDEvent : ITLDEvent
    {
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
        public String Type
        {
            get;
            set;
        }
        public String data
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
