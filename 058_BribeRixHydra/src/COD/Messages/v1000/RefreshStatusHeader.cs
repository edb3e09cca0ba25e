/*
 * Fills refresh status header fields from an element through a static method that accepts any
 * IRefreshStatusHeader. The same parsing can therefore initialise a new object or update an
 * existing one, and the constructor simply applies it to itself.
 */
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class RefreshStatusHeader : IRefreshStatusHeader
    {
        public RefreshStatusHeader(XElement header, bool isStatusMessage)
        {
            UpdateRefreshStatusHeader(this, header, isStatusMessage);
        }

        /// <summary>
        /// Enabled and DayPartMenu are always read. When isStatusMessage is false the other four
        /// fields are left untouched, so a new header keeps null, NotInitialized, zero and null,
        /// while an existing one keeps its earlier values.
        /// </summary>
        public static void UpdateRefreshStatusHeader(IRefreshStatusHeader rec, XElement header, bool isStatusMessage)
        {
            rec.Enabled = bool.Parse(header.Attribute("enabled").Value);
            rec.DayPartMenu = header.Attribute("dayPartMenu").Value;

            if (isStatusMessage)
            {
                rec.KsID = header.Attribute("ksId").Value;
                rec.KsStatus = (KSStatuses)int.Parse(header.Attribute("ksStatus").Value);
                rec.OperatorID = int.Parse(header.Attribute("operatorId").Value);
                rec.OperatorName = header.Attribute("operatorName").Value;
            }
        }

        public bool Enabled { get; set; }

        public string DayPartMenu { get; set; }

        public string KsID { get; set; }

        public KSStatuses KsStatus { get; set; }

        public int OperatorID { get; set; }

        public string OperatorName { get; set; }
    }
}
