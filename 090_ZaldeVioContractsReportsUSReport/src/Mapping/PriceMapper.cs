/*
 * Narrows the source's elements to direct Price children, typed as a price map for the next chain
 * step.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class PriceMapper : ElementMapper, IPriceMap
    {
        #region Constructors

        public PriceMapper(IPriceSource context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Price");
        }

        #endregion
    }
}
