namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View {

	/// <sumary>
	/// Tratamento para Electronic Payment
	/// </sumary>
	public class ElectronicPayment : TenderCategory
    {
        /// <sumary>
	    /// Nome
        /// </sumary>
        public override string Name { get { return "TENDER_ELECTRONIC_PAYMENT"; } }
    }
}
