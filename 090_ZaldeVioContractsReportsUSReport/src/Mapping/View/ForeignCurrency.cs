namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View {

	/// <sumary>
	/// Tratamento para Foreign Currency.
	/// </sumary>
	public class ForeignCurrency : TenderCategory
    {
        /// <sumary>
	    /// Nome
        /// </sumary>
        public override string Name { get { return "TENDER_FOREIGN_CURRENCY"; } }
    }
}
