/*
 * Extension method that starts a CashOut mapping by wrapping the source in a CashOutMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class CashOutSourceExtension
	{
		#region Public methods

		public static ICashOutMap CashOut( this ICashOutSource mapper ) => new CashOutMapper( mapper );

		#endregion
	}
}
