/*
 * Adds nothing of its own: every figure comes from the base Tender, computed for the DELIVERY
 * tender type.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class DeliverySales : Tender
    {
        public DeliverySales(ITenderMap mapper)
            : base(mapper, TenderType.DELIVERY)
        {
        }
    }
}
