/*
 * Event ids and message formats for the plugin's log entries, exposed through its LogTable.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.CheckoutCouponServer
{
  internal static class Logs
  {
    internal const int CouponGenerated = 1;
    internal const int CouponRedeemed = 2;
    internal const int CouponCancelled = 3;

    /// <summary>
    /// Each format's placeholders line up with the arguments of the matching Log.Write call;
    /// CouponRedeemed takes the code, the redeemed count and the limit.
    /// </summary>
    internal static readonly LogDescriptor[] Table =
    {
      new LogDescriptor(CouponGenerated, "Generated a new checkout coupon: {0}", LogType.Message), 
      new LogDescriptor(CouponRedeemed, "Redeemed checkout coupon: {0} (RedeemedQty: {1}, Redeemlimit: {2}) ", LogType.Message),
      new LogDescriptor(CouponCancelled, "Checkout coupon cancelled: {0} ", LogType.Message),
    };
  }
}
