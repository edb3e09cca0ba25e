/*
 * Filter that keeps price elements whose saleTime attribute, parsed as an hour, equals the hour
 * component of a requested time.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class PriceBySaleTimeFilter : Filter, IPriceMap
    {
        /// <summary>
        /// Only Hours is compared, so minutes and any whole days in this value are ignored; for
        /// example, 1.14:30 matches hour 14.
        /// </summary>
        private readonly TimeSpan _saleTime;

        public PriceBySaleTimeFilter(IPriceMap mapper, TimeSpan saleTime)
            : base(mapper)
        {
            _saleTime = saleTime;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // A saleTime of 14 parses to 14 hours. If GetAttribute falls back to 00, the element
            // counts as hour 0. Text that does not fit the hh format makes ParseExact throw a
            // FormatException during enumeration.
            return _mapper.GetElements()
                .Where(c => TimeSpan.ParseExact(c.GetAttribute("saleTime", "00"), "hh", CultureInfo.InvariantCulture).Hours == _saleTime.Hours);
        }
    }
}
