/*
 * Narrows the source's elements to direct PMix children, typed as a product-mix map; note the
 * element name differs from the type name.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class ProductMixMapper : ElementMapper, IProductMixMap
    {
        #region Constructors

        public ProductMixMapper(IProductMixSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("PMix");
        }
        
        #endregion
    }
}
