/*
 * Starts a mapper chain from one given XML element, typed as a cash POS map; GetElements yields
 * only that element.
 */
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class CashPosNodeMapper : NodeMapper, ICashPosMap
    {
        #region Constructors

        public CashPosNodeMapper(XElement context) : base(context)
        {
        }
        
        #endregion
    }
}
