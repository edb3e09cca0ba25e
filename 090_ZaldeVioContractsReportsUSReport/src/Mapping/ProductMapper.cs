/*
 * Narrows the source's elements to direct Product children, typed as a product map; Product
 * elements nested deeper are skipped.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class ProductMapper : ElementMapper, IProductMap
    {
        #region Constructors

        public ProductMapper(IProductSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Product");
        }
        
        #endregion
    }
}
