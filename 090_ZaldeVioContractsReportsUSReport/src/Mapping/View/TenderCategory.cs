namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View {
	
	/// <sumary>
	/// Tratamento para as categorias de pagamento.
	/// </sumary>
	public abstract class TenderCategory {

        /// <sumary>
	    /// Nome
        /// </sumary>
        public abstract string Name { get; }
	}

	/// <sumary>
	/// Tratamento para  para as categorias de pagamento.
	/// </sumary>
	public class TenderCategories
	{
		/// <sumary>
        /// Eletronic Payment
        /// </sumary>
  	    public static readonly TenderCategory ELECTRONIC_PAYMENT = new ElectronicPayment();

        /// <sumary>
        /// NATIVE
        /// </sumary>
        public static readonly TenderCategory NATIVE = new Native();

        /// <sumary>
        /// GIFT_COUPON
        /// </sumary>
        public static readonly TenderCategory GIFT_COUPON = new GiftCoupon();

        /// <sumary>
        /// GIFT_CERTIFICATE
        /// </sumary>
        public static readonly TenderCategory GIFT_CERTIFICATE = new GiftCertificate();

        /// <sumary>
        /// GIFT_CARD
        /// </sumary>
        public static readonly TenderCategory GIFT_CARD = new GiftCard();

        /// <sumary>
        /// FOREIGN_CURRENCY
        /// </sumary>
        public static readonly TenderCategory FOREIGN_CURRENCY = new ForeignCurrency();

        /// <sumary>
        /// CREDIT_SALES
        /// </sumary>
        public static readonly TenderCategory CREDIT_SALES = new CreditSales();

        /// <sumary>
        /// OTHER_PAYMENT
        /// </sumary>
        public static readonly TenderCategory OTHER_PAYMENT = new OtherPayment();
    }
}
