/*
 * Builds an order number by passing the order key's first seven characters, together with major,
 * minor and tender POS, to Order.GetOrderNumber with its last flag false.
 */
using static ZaldeVio.Contracts.Reports.USReports.Operations.Model.PosMountOrders;
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public static class OrderEx
    {
        public static string CreateId(string orderKey, string major, string minor, string tenderPos)
        {
            var orderKeyTerminalId = orderKey.Substring(0, 7);

            return Order.GetOrderNumber(orderKeyTerminalId, major, minor, tenderPos, false);
        }
    }
}
