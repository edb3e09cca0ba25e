namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View {

	/// <sumary>
	/// Tratamento para Credit Sales
	/// </sumary>
	public class CreditSales : TenderCategory
    {
        /// <sumary>
	    /// Nome
        /// </sumary>
        public override string Name { get { return "TENDER_CREDIT_SALES"; } }
    }
}
