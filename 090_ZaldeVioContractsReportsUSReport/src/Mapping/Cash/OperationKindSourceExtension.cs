/*
 * Extension method that starts an OperationKind mapping; each call builds a separate
 * OperationKindMapper around the source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class OperationKindSourceExtension
	{
		#region Public methods

		public static IOperationKindMap OperationKind( this IOperationKindSource mapper )
		{
			return new OperationKindMapper( mapper );
		}

		#endregion
	}
}
