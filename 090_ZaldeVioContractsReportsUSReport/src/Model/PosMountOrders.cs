/*
 * Exposes one shared standard and one shared large order-number formatter, created once when the
 * class is first used, for callers to choose between.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public static class PosMountOrders
    {
        public static IPosMountOrder Order = new OrderNumberFormat ();

        public static IPosMountOrder LargeOrder = new LargeOrderNumberFormat ();
    }
}
