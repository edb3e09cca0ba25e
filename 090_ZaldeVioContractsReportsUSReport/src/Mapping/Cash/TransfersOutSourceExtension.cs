/*
 * Extension method that starts a TransfersOut mapping; each call builds a separate
 * TransfersOutMapper around the given source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class TransfersOutSourceExtension
	{
		#region Public methods

		public static ITransfersOutMap TransfersOut( this ITransfersOutSource mapper )
		{
			return new TransfersOutMapper( mapper );
		}

		#endregion
	}
}
