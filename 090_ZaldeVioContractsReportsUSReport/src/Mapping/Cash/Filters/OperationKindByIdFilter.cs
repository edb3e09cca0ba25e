/*
 * Keeps operation kind elements whose "id" attribute parses to one of the given OperationKind
 * values; WhereIdIn creates the filter with the values passed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class OperationKindByIdFilter : Filter, IOperationKindMap
    {
        private readonly OperationKind[] _ids;

        public OperationKindByIdFilter(IOperationKindMap mapper, params OperationKind[] ids)
            : base(mapper)
        {
            _ids = ids;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // Enum.Parse is case-sensitive and accepts a member name or a numeric string. An empty
            // id or an unknown name throws ArgumentException during enumeration rather than being
            // skipped, and calling with no ids matches nothing.
            return _mapper.GetElements().Where(c => _ids.Contains((OperationKind)Enum.Parse(typeof(OperationKind), c.GetAttribute("id", string.Empty))));
        }
    }

    public static class OperationKindByIdFilterExtension
    {
        public static IOperationKindMap WhereIdIn(this IOperationKindMap mapper, params OperationKind[] ids)
        {
            return new OperationKindByIdFilter(mapper, ids);
        }
    }
}
