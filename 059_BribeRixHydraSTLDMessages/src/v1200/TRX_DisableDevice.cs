/*
 * Message naming the device to disable by deviceId, with time, regId, tld and node. Nothing is
 * validated, and each property stays null until assigned.
 */
using BribeRix.Hydra.STLD.Messages.v1000;

namespace BribeRix.Hydra.STLD.Messages.v1200
{
    public class TRX_DisableDevice : ITRX_DisableDevice
    {
        public string deviceId { get; set; }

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
