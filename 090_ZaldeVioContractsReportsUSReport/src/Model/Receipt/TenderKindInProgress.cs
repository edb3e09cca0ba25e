/*
 * Returns the reduced tender lines whose kind is ORIGINAL_PAYMENT, the share that
 * TenderKindCompleted leaves out; the mapper is stored at construction and read on each Get.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class TenderKindInProgress
    {
        protected IViewRootMap Mapper;

        public TenderKindInProgress(IViewRootMap mapper)
        {
            Mapper = mapper;
        }

        public IEnumerable<ItemTenderView> Get(ReportsNodeConfig nodeConfig)
        {
            // The kind filter runs before Reduce, so the node configuration is applied only to
            // original-payment lines.
            return Mapper.ItemTenderView()
                                .WhereKindIn(TenderKinds.ORIGINAL_PAYMENT)
                                .Reduce(nodeConfig)
                                .Value;
        }
    }
}
