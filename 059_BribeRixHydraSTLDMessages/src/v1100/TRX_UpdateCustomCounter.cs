/*
 * Message describing a custom counter update: counter name and value, an Operation and its
 * OperationValue, all strings, plus time, regId, tld and node.
 */
using BribeRix.Hydra.STLD.Messages.v1000;

namespace BribeRix.Hydra.STLD.Messages.v1100
{
    public class TRX_UpdateCustomCounter : ITRX_UpdateCustomCounter
    {
        /// <summary>
        /// None of these is parsed or checked here; each is null until set.
        /// </summary>
        public string CustomCounterName { get; set; }

        public string CustomCounterValue { get; set; }

        public string Operation { get; set; }

        public string OperationValue { get; set; }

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
