/*
 * Starts a chain from one given element, typed as a POS map.
 */
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class PosNodeMapper : NodeMapper, IPosMap
    {
        #region Constructors

        public PosNodeMapper(XElement context) : base(context)
        {
        }
        
        #endregion
    }
}
