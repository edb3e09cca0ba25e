using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Coupon E tender totals, taken through the shared Tender base.
    /// </summary>
    public class CouponE : Tender
    {
        public CouponE(ITenderMap mapper) : base(mapper, TenderType.COUPON_E)
        {
        }
    }
}
