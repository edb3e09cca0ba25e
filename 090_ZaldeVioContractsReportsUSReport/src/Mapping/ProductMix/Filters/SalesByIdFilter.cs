/*
 * Filter that keeps sales elements whose integer id attribute is in a given collection of ids.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class SalesByIdFilter : Filter, ISalesMap
    {
        /// <summary>
        /// Searched once per element. A lazy sequence passed in is enumerated again for each
        /// element.
        /// </summary>
        private readonly IEnumerable<int> _Ids;

        public SalesByIdFilter(ISalesMap mapper, IEnumerable<int> ids)
            : base(mapper)
        {
            _Ids = ids;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // An element whose id falls back to 0 passes only if 0 is in the collection.
            return _mapper.GetElements().Where(c => _Ids.Contains(c.GetAttribute("id", 0)));
        }
    }
}
