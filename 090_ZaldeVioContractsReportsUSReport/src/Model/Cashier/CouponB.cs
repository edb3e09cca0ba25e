using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Coupon B tender totals, taken through the shared Tender base.
    /// </summary>
    public class CouponB : Tender
    {
        public CouponB(ITenderMap mapper) : base(mapper, TenderType.COUPON_B)
        {
        }
    }
}
