/*
 * Mapper step that yields the ProductInfo elements under the ProductTable children of each
 * incoming element, two levels down. Elements without a ProductTable add nothing.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class ProductInfoMapper : ElementMapper, IProductInfoMap
    {
        public ProductInfoMapper(IProductInfoSource context)
            : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements()
                .Elements("ProductTable")
                .Elements("ProductInfo");
        }
    }
}
