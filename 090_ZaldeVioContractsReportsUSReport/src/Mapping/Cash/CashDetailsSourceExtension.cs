/*
 * Extension method that starts a CashDetails mapping by wrapping the source in a new
 * CashDetailsMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class CashDetailsSourceExtension
	{
		#region Public methods

		public static ICashDetailsMap CashDetails( this ICashDetailsSource mapper ) => new CashDetailsMapper( mapper );

		#endregion
	}
}
