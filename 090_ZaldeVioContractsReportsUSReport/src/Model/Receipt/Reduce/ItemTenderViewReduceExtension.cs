using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce
{
    public static class ItemTenderViewReduceExtension
    {
        /// <summary>
        /// Reduces the tender lines with the node config, as TenderView and the tender kinds call it.
        /// </summary>
        public static ItemTenderViewReduce Reduce(this IItemTenderViewMap mapper, ReportsNodeConfig nodeConfig) => new ItemTenderViewReduce(mapper, nodeConfig);
    }
}
