/*
 * Key names for the route parameters that the rules read and write: the displayed table tag, the
 * table service mode, and the order details sent with tracking messages. The keys differ in
 * casing, so each must be used exactly as written.
 */
namespace ZaldeVio.Plugin.TableLocatorRouting.Helpers
{
    public static class Params
    {
        public const string TableTagIdDisplay = "TableTagIdDisplay";
        public const string TableServiceMode = "tableServiceMode";
        public const string OrderId = "orderId";
        public const string Nickname = "nickname";
        public const string ServeTime = "serveTime";
        public const string BusinessDay = "businessDay";
        public const string SaleDate = "saleDate";
        public const string SaleTime = "saleTime";
        public const string ShortCode = "shortCode";
        public const string LongCode = "longCode";
        public const string OrderSrc = "orderSrc";
    }
}
