/*
 * Keeps incoming transfer elements whose "type" attribute equals the given TransferType's name;
 * WhereTypeEquals creates this filter for ITransfersInMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class TransfersInByTypeFilter : Filter, ITransfersInMap
    {
        private readonly TransferType _transferType;

        public TransfersInByTypeFilter(ITransfersInMap mapper, TransferType transferType)
            : base(mapper)
        {
            _transferType = transferType;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // Unlike SaleTypeByNameFilter, this comparison is ordinal and case-sensitive, so the
            // attribute must spell the enum member name exactly. A missing type falls back to the
            // empty string and never matches.
            return _mapper.GetElements().Where(c => c.GetAttribute<string>("type", string.Empty).Equals(_transferType.ToString()));
        }
    }

    public static class TransfersInByTypeFilterExtension
    {
        public static ITransfersInMap WhereTypeEquals(this ITransfersInMap mapper, TransferType transferType)
        {
            return new TransfersInByTypeFilter(mapper, transferType);
        }
    }
}
