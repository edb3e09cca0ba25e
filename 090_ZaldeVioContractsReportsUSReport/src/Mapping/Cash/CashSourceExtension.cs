/*
 * Extension method that starts a Cash mapping by wrapping the source in a CashMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class CashSourceExtension
	{
		#region Public methods

		public static ICashMap Cash( this ICashSource mapper ) => new CashMapper( mapper );

		#endregion
	}
}
