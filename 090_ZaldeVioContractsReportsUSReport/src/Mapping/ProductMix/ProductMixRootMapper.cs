/*
 * Start of the product-mix chain: yields the PMIX request data from the compose context as its
 * only element.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class ProductMixRootMapper : ContextMapper, IProductMixRootMap
    {
        public ProductMixRootMapper(ComposeContext context)
            : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(ComposeContext context)
        {
            // Because Map is an iterator, GetData runs only when the sequence is enumerated, and
            // again on each enumeration.
            yield return context.GetData(RequestDataType.PMIX);
        }
    }
}
