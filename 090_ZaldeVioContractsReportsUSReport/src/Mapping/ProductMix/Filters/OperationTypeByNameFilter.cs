/*
 * Filter that keeps elements whose operationType attribute equals the Name of any of the given
 * OperationType instances.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class OperationTypeByNameFilter : Filter, IOperationTypeMap
    {
        /// <summary>
        /// Only the Name of each instance is used. An OperationTypes member and its
        /// UptOperationTypes counterpart therefore select the same elements.
        /// </summary>
        private readonly OperationType[] _operationTypes;

        public OperationTypeByNameFilter(IOperationTypeMap mapper, params OperationType[] operationType)
            : base(mapper)
        {
            _operationTypes = operationType;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // The match is exact and case-sensitive, and the names are projected again for every
            // element. With no types passed, nothing is kept.
            return _mapper.GetElements()
                          .Where(c => _operationTypes.Select(ot => ot.Name).Contains(c.GetAttribute("operationType", string.Empty)));
        }
    }
}
