/*
 * Returns the reduced tender lines of all kinds except ORIGINAL_PAYMENT and ALLOWANCE,
 * complementing TenderKindInProgress, which keeps only ORIGINAL_PAYMENT; allowances appear in
 * neither.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class TenderKindCompleted
    {
        protected IViewRootMap Mapper;

        public TenderKindCompleted(IViewRootMap mapper)
        {
            Mapper = mapper;
        }

        public IEnumerable<ItemTenderView> Get(ReportsNodeConfig nodeConfig)
        {
            // The kind filter runs before Reduce, so the node configuration is applied only to the
            // kept kinds.
            return Mapper.ItemTenderView()
                        .WhereKindNotIn(TenderKinds.ORIGINAL_PAYMENT, TenderKinds.ALLOWANCE)
                        .Reduce(nodeConfig)
                        .Value;
        }
    }
}
