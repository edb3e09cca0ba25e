/*
 * Extension method that reduces an operator-session mapping to the single session chosen by
 * FirstOperatorSessionFilter.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public static class FirstOperatorSessionFilterExtension
	{
		#region Public methods

		public static IOperatorSessionMap FindFirstOperator( this IOperatorSessionMap mapper )
		{
			return new FirstOperatorSessionFilter( mapper );
		}

		#endregion
	}
}
