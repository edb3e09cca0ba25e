/*
 * Refund-by-amount message whose properties are all set by the caller. The tender is identified by
 * both a numeric tenderID and a tenderName. faceValue and amount are kept as strings, so any
 * arithmetic needs parsing first.
 */
using BribeRix.Hydra.STLD.Messages.v1000;

namespace BribeRix.Hydra.STLD.Messages.v1100
{
    public class TRX_RefundByAmount : ITRX_RefundByAmount
    {
        public string operType
        {
            get;
            set;
        }

        public string transferType
        {
            get;
            set;
        }

        /// <summary>
        /// Being an int, this defaults to 0 when never assigned, while the string properties
        /// default to null.
        /// </summary>
        public int tenderID
        {
            get;
            set;
        }

        public string tenderName
        {
            get;
            set;
        }

        public string faceValue
        {
            get;
            set;
        }

        public string amount
        {
            get;
            set;
        }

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
