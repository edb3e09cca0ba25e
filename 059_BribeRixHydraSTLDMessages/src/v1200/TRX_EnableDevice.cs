/*
 * Message to enable a device, carrying deviceId, operatorId and managerId as strings, plus time,
 * regId, tld and node. Like the disable message it has no constructor, so all properties start
 * null.
 */
using BribeRix.Hydra.STLD.Messages.v1000;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_EnableDevice : ITRX_EnableDevice
    {
        public string deviceId { get; set; }

        public string operatorId { get; set; }

        public string managerId { get; set; }

        public string time
        {
            get;
            set;
        }

        public string regId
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
