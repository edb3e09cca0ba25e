/*
 * Narrows the source's elements to direct Sales children, typed as a sales map for the next chain
 * step.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class SalesMapper : ElementMapper, ISalesMap
    {
        #region Constructors
         
        public SalesMapper(ISalesSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Sales");
        }

        #endregion
    }
}
