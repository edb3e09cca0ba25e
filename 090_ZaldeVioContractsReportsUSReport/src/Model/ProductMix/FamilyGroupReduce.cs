/*
 * Builds one FamilyGroup per mapped group element, computing each group's products with
 * ProductReduce over only that element's product nodes, while every group shares the same product
 * catalog and sale total.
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

    public class FamilyGroupReduce : Reducer<IEnumerable<FamilyGroup>>
    {
        private readonly ReadOnlyCollection<ProductInfo> _productsInfo;

        private readonly decimal _totalAmountSale;
        
        public FamilyGroupReduce(IMapper mapper, ReadOnlyCollection<ProductInfo> productsInfo, decimal totalAmountSale)
        {
            this._productsInfo = productsInfo;
            this._totalAmountSale = totalAmountSale;
            // Both fields are set before Reduce(mapper) because the override below reads them.
            this.Reduce(mapper);
        }

        protected override IEnumerable<FamilyGroup> Reduce(IEnumerable<XElement> elements)
        {
            // Select is deferred, so ProductReduce runs for a group whenever the returned sequence
            // is enumerated.
            return elements.Select(
                c =>
                    {
                        var values = new ProductReduce(new ProductMapper(new FamilyGroupNodeMapper(c)), this._productsInfo, this._totalAmountSale);
                        return new FamilyGroup(c.GetAttribute("groupCode", 0), values.Value);
                    });
        }
    }
}
