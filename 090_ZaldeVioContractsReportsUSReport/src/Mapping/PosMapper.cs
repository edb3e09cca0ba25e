/*
 * Narrows the source's elements to direct POS children; XName.Get("POS") names the same element as
 * a plain "POS" string would.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class PosMapper : ElementMapper, IPosMap
    {        
        #region Constructors
         
        public PosMapper(IPosSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements(XName.Get("POS"));
        }

        #endregion
    }
}
