/*
 * Filter that keeps product elements whose numeric id attribute is one of the given
 * GiftCertificateProductCodes.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class ProductByIdFilter : Filter, IProductMap
    {
        private readonly GiftCertificateProductCodes[] _productCodes;

        public ProductByIdFilter(IProductMap mapper, params GiftCertificateProductCodes[] productCodes)
            : base(mapper)
        {
            _productCodes = productCodes;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // The id is read as an int with 0 as the fallback and cast to the enum. The cast
            // accepts any integer, so ids with no matching member simply fail the Contains test.
            return _mapper.GetElements().Where(c => _productCodes.Contains((GiftCertificateProductCodes)c.GetAttribute("id", 0)));
        }
    }
}
