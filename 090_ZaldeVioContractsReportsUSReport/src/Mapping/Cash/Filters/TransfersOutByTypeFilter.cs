/*
 * Keeps outgoing transfer elements whose "type" attribute equals the given TransferType's name;
 * this WhereTypeEquals overload applies to ITransfersOutMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class TransfersOutByTypeFilter : Filter, ITransfersOutMap
    {
        private readonly TransferType _transferType;

        public TransfersOutByTypeFilter(ITransfersOutMap mapper, TransferType transferType)
            : base(mapper)
        {
            _transferType = transferType;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // The test is the same as for incoming transfers: an exact, case-sensitive match on
            // the member name, so lowercase spellings and missing types both drop out.
            return _mapper.GetElements().Where(c => c.GetAttribute<string>("type", string.Empty).Equals(_transferType.ToString()));
        }
    }

    public static class TransfersOutByTypeFilterExtension
    {
        public static ITransfersOutMap WhereTypeEquals(this ITransfersOutMap mapper, TransferType transferType)
        {
            return new TransfersOutByTypeFilter(mapper, transferType);
        }
    }
}
