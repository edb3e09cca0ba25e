namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View {

	/// <sumary>
	/// Tratamento para Gift Cards.
	/// </sumary>
	public class GiftCard : TenderCategory
    {
        /// <sumary>
	    /// Nome
        /// </sumary>
        public override string Name { get { return "TENDER_GIFT_CARD"; } }
    }
}
