/*
 * Keeps tender elements whose integer "id" attribute, cast to TenderType, is one of the given
 * types; WhereIdIn creates the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class TenderByTypeFilter : Filter, ITenderMap
    {
        private readonly TenderType[] _tenderTypes;

        public TenderByTypeFilter(ITenderMap mapper, params TenderType[] tenderType)
            : base(mapper)
        {
            _tenderTypes = tenderType;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // The id is cast rather than parsed by name, so any integer is accepted, even one with
            // no TenderType member. A missing id takes the default 0 and passes only if 0 is among
            // the requested types.
            return _mapper.GetElements().Where(c => _tenderTypes.Contains((TenderType)c.GetAttribute("id", 0)));
        }
    }

    public static class TenderByTypeFilterExtension
    {
        public static ITenderMap WhereIdIn(this ITenderMap mapper, params TenderType[] tenderTypes)
        {
            return new TenderByTypeFilter(mapper, tenderTypes);
        }
    }
}
