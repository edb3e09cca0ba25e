/*
 * Filter that keeps sales in which no Product/OperationType child has an operationType of MANAGER
 * or CREW.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class SalesWithoutCrewOrSaleFilter : Filter, ISalesMap
    {
        /// <summary>
        /// The names come from OperationTypes. The Upt types share the same names, so either set
        /// would match identically.
        /// </summary>
        private readonly string[] _OperationKindCodes = { OperationTypes.MANAGER.Name, OperationTypes.CREW.Name };

        public SalesWithoutCrewOrSaleFilter(ISalesMap mapper)
            : base(mapper)
        {
        }

        public override IEnumerable<XElement> GetElements()
        {
            // All returns true for an empty sequence, so a sale with no Product or OperationType
            // children is kept. A single MANAGER or CREW entry anywhere under the sale drops it.
            return _mapper.GetElements()
                .Where(c => c.Elements("Product")
                    .Elements("OperationType")
                    .All(x => !_OperationKindCodes.Contains(x.GetAttribute("operationType", string.Empty))));
        }
    }
}
