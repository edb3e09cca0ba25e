/*
 * Wraps one product element as an IProductMap so a product chain can start from a single node, as
 * ProductBySaleTimeFilter does.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Xml.Linq;

    public class ProductNodeMapper : NodeMapper, IProductMap
    {
        public ProductNodeMapper(XElement context)
            : base(context)
        {
        }
    }
}
