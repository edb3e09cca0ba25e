/*
 * Extension method that starts a Deposits mapping by wrapping the source in a DepositsMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class DepositsSourceExtension
	{
		#region Public methods

		public static IDepositsMap Deposits( this IDepositsSource mapper ) => new DepositsMapper( mapper );

		#endregion
	}
}
