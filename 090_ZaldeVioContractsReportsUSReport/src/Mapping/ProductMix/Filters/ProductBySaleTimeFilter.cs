/*
 * Filter that keeps a product when at least one price under it was sold in the requested hour.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class ProductBySaleTimeFilter : Filter, IProductMap
    {
        private readonly TimeSpan _saleTime;

        public ProductBySaleTimeFilter(IProductMap mapper, TimeSpan saleTime)
            : base(mapper)
        {
            _saleTime = saleTime;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // Each product is wrapped in its own ProductNodeMapper so the OperationType().Price()
            // chain runs on that product alone. Any stops at the first matching price. The hour
            // test is the same as in PriceBySaleTimeFilter, so a saleTime of 09 matches a
            // requested 09:45.
            return _mapper.GetElements()
                .Where(product => new ProductNodeMapper(product).OperationType().Price().GetElements()
                    .Any(c => TimeSpan
                        .ParseExact(c.GetAttribute("saleTime", "00"), "hh", CultureInfo.InvariantCulture).Hours == _saleTime
                        .Hours));
        }
    }
}
