/*
 * Message carrying a list of OrderNotRecalled entries plus time, regId, tld and node, the last two
 * typed against v1000 interfaces. No constructor runs, so the list is null until a caller assigns
 * it.
 */
using System.Collections.Generic;
using BribeRix.Hydra.STLD.Messages.v1000;

namespace BribeRix.Hydra.STLD.Messages.v1100
{
    public class TRX_OrderNotRecalled : ITRX_OrderNotRecalled
    {
        public List<IOrderNotRecalled> orderNotRecalled { get; set; }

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
