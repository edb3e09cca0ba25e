using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Coupon C tender totals, taken through the shared Tender base.
    /// </summary>
    public class CouponC : Tender
    {
        public CouponC(ITenderMap mapper) : base(mapper, TenderType.COUPON_C)
        {
        }
    }
}
