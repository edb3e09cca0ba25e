/*
 * Filter that drops product elements whose id attribute names one of the given
 * GiftCertificateProductCodes.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class ProductNotInIdFilter : Filter, IProductMap
    {
        private readonly GiftCertificateProductCodes[] _ids;

        public ProductNotInIdFilter(IProductMap mapper, params GiftCertificateProductCodes[] ids)
            : base(mapper)
        {
            _ids = ids;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // Unlike ProductByIdFilter, the id is read as text and parsed with Enum.Parse, which
            // accepts a member name or a number. Text that is neither, including an empty
            // fallback, raises ArgumentException during enumeration.
            return _mapper.GetElements().Where(c => !_ids.Contains((GiftCertificateProductCodes)Enum.Parse(typeof(GiftCertificateProductCodes), c.GetAttribute("id", string.Empty))));
        }
    }
}
