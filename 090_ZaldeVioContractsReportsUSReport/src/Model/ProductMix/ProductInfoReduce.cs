/*
 * Reads the product catalog from the mapped elements, turning each element's id and name
 * attributes into a ProductInfo, with 0 and null as the fallbacks.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
    using ZaldeVio.Framework;

    public class ProductInfoReduce : Reducer<ReadOnlyCollection<ProductInfo>>
    {
        public ProductInfoReduce(IProductInfoMap mapper)
            : base(mapper)
        {
        }

        protected override ReadOnlyCollection<ProductInfo> Reduce(IEnumerable<XElement> elements)
        {
            var productsMap = elements.Select(
                c =>
                new ProductInfo(c.GetAttribute("id", 0), c.GetAttribute<string>("name", null)));
        
            // ToList materializes the catalog once, and the read-only wrapper is the type
            // FamilyGroupReduce accepts for sharing it across groups.
            return new ReadOnlyCollection<ProductInfo>(productsMap.ToList());
        }
    }
}
