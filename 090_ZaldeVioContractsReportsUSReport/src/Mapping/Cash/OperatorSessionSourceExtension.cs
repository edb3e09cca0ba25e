/*
 * Extension method that starts an OperatorSession mapping; each call builds a separate
 * OperatorSessionMapper around the given source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class OperatorSessionSourceExtension
	{
		#region Public methods

		public static IOperatorSessionMap OperatorSession( this IOperatorSessionSource mapper ) => new OperatorSessionMapper( mapper );

		#endregion
	}
}
