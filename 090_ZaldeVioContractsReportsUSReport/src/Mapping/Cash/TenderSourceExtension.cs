/*
 * Extension method that starts a Tender mapping, yielding the Tender children of Tenders nodes.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class TenderSourceExtension
	{
		#region Public methods

		public static ITenderMap Tender( this ITenderSource mapper ) => new TenderMapper( mapper );

		#endregion
	}
}
