/*
 * Reads the operator, Ks status and language attributes of an order header from one element. All
 * four attributes must be present.
 */
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class OrderHeader : IOrderHeader
    {
        public OrderHeader(XElement header)
        {
            this.OperatorID = int.Parse(header.Attribute("operatorId").Value);
            this.OperatorName = header.Attribute("operatorName").Value;
            this.KSStatus = (KSStatuses)int.Parse(header.Attribute("ksStatus").Value);
            // Underscores become hyphens, so en_US is stored as en-US.
            this.MainLangauge = header.Attribute("mainLanguage").Value.Replace('_', '-');
        }
        public int OperatorID { get; set; }

        public string OperatorName { get; set; }

        public KSStatuses KSStatus { get; set; }

        public string MainLangauge { get; set; }
    }
}
