namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View {

	/// <sumary>
	/// Tratamento para Gift Coupon.
	/// </sumary>
	public class GiftCoupon : TenderCategory
    {
        /// <sumary>
	    /// Nome
        /// </sumary>
        public override string Name { get { return "TENDER_GIFT_COUPON"; } }
    }
}
