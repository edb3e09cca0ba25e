/*
 * Extension method that starts a Transfer mapping; each call builds a separate TransferMapper
 * around the source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class TransferSourceExtension
	{
		#region Public methods

		public static ITransferMap Transfer( this ITransferSource mapper )
		{
			return new TransferMapper( mapper );
		}

		#endregion
	}
}
