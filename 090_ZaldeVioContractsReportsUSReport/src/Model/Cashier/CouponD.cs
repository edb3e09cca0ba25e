using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Coupon D tender totals, taken through the shared Tender base.
    /// </summary>
    public class CouponD : Tender
    {
        public CouponD(ITenderMap mapper) : base(mapper, TenderType.COUPON_D)
        {
        }
    }
}
