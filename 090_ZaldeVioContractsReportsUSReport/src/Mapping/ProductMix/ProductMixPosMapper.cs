/*
 * Product-mix form of the cash PosMapper. It adds no members of its own and only supplies the
 * IProductMixPosMap type.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using Cash;

    public class ProductMixPosMapper : PosMapper, IProductMixPosMap
    {
        public ProductMixPosMapper(IPosSource context)
            : base(context)
        {
        }
    }
}
