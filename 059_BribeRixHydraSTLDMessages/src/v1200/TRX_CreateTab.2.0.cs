/*
 * A concrete message with auto-properties for a device id, tab number, tab name, room number and
 * tab timestamp, alongside the time, regId, tld and node members found in v1000.IEvent. None has
 * an initializer, so each reads null until set. tabTimestamp, like time, is text whose format this
 * class does not check.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_CreateTab : ITRX_CreateTab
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
        public String tabName
        {
            get;
            set;
        }
        public String roomNumber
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
