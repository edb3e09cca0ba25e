/*
 * Loads every tender line from the mapper and reduces it with the node configuration in the
 * constructor, with no kind filter, unlike TenderKindCompleted and TenderKindInProgress; the
 * public setter lets Values be replaced afterwards.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class TenderView
    {
        public IEnumerable<ItemTenderView> Values { get; set; }

        public TenderView(IViewRootMap mapper, ReportsNodeConfig nodeConfig)
        {
            Values = mapper.ItemTenderView()
                        .Reduce(nodeConfig)
                        .Value;
        }

    }
}
