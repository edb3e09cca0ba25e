using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Coupon A tender totals, taken through the shared Tender base.
    /// </summary>
    public class CouponA : Tender
    {
        public CouponA(ITenderMap mapper) : base(mapper, TenderType.COUPON_A)
        {
        }
    }
}
