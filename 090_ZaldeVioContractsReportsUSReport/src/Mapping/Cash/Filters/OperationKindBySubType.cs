/*
 * Keeps operation kind elements whose "subType" attribute parses to one of the given
 * OperationKindSubType values; WhereSubTypeIdIn creates it and stores the array as passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class OperationKindBySubType : Filter, IOperationKindMap
    {
        private readonly OperationKindSubType[] _subType;

        public OperationKindBySubType(IOperationKindMap mapper, OperationKindSubType[] subTypeId)
            : base(mapper)
        {
            _subType = subTypeId;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // Elements whose subType is null or empty are dropped before parsing, so they never
            // throw; a whitespace-only subType or an unknown name still makes Enum.Parse throw
            // ArgumentException.
            return _mapper.GetElements().Where(c => !string.IsNullOrEmpty(c.GetAttribute("subType")) && _subType.Contains((OperationKindSubType)Enum.Parse(typeof(OperationKindSubType), c.GetAttribute("subType"))));
        }
    }

    public static class OperationKindBySubTypeExtension
    {
        public static IOperationKindMap WhereSubTypeIdIn(this IOperationKindMap mapper, params OperationKindSubType[] subTypeIds)
        {
            return new OperationKindBySubType(mapper, subTypeIds);
        }
    }
}
