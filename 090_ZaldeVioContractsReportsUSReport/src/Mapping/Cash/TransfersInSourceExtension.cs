/*
 * Extension method that starts a TransfersIn mapping; each call builds a separate
 * TransfersInMapper around the source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class TransfersInSourceExtension
	{
		#region Public methods

		public static ITransfersInMap TransfersIn( this ITransfersInSource mapper )
		{
			return new TransfersInMapper( mapper );
		}

		#endregion
	}
}
