/*
 * Keeps operation kind elements whose "id" attribute does not parse to any of the given
 * OperationKind values, the inverse of OperationKindByIdFilter; WhereIdNotIn creates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class OperationKindIdNotInFilter : Filter, IOperationKindMap
    {
        private readonly OperationKind[] _idRange;

        public OperationKindIdNotInFilter(IOperationKindMap mapper, params OperationKind[] idRange)
            : base(mapper)
        {
            _idRange = idRange;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // An empty id still reaches Enum.Parse and throws ArgumentException instead of passing
            // the filter. With an empty idRange, every element whose id parses passes.
            return _mapper.GetElements().Where(c => !_idRange.Contains((OperationKind)Enum.Parse(typeof(OperationKind), c.GetAttribute("id", string.Empty))));
        }
    }

    public static class OperationKindWhereIdNotInFilterExtension
    {
        public static IOperationKindMap WhereIdNotIn(this IOperationKindMap mapper, params OperationKind[] idRange)
        {
            return new OperationKindIdNotInFilter(mapper, idRange);
        }
    }
}
