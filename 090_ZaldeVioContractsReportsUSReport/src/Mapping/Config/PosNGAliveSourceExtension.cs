/*
 * Extension method that starts a PosNGAlive mapping; each call builds a separate PosNGAliveMapper
 * around the source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	public static class PosNGAliveSourceExtension
	{
		#region Public methods

		public static IPosNGAliveMap PosNGAlive( this IPosNGAliveSource mapper )
		{
			return new PosNGAliveMapper( mapper );
		}

		#endregion
	}
}
