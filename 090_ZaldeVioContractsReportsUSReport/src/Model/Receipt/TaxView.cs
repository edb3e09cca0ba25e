/*
 * Builds the ordered list of receipt tax lines that TaxItemViewReduce produces from the mapped tax
 * items.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class TaxView
    {
        public IEnumerable<TaxItemView> Values { get; set; }

        public TaxView(IViewRootMap mapper, ReportsNodeConfig config)
        {
            var taxitems = mapper.TaxItem().Reduce<TaxItemViewReduce>(config).Value;

            var taxitemsList = new List<TaxItemView>();

            // Positive sequences come first in ascending order, then the sequence-0 lines in their
            // original order; negative sequences appear in neither list. For example, sequences 2,
            // 0 and 1 come out as 1, 2, 0.
            taxitemsList.AddRange(taxitems.Where(c => c.CalculationSequence > 0).OrderBy(c => c.CalculationSequence));
            taxitemsList.AddRange(taxitems.Where(c => c.CalculationSequence == 0));
            Values = taxitemsList;
        }
    }
}
