/*
 * Extension method that starts a Reduction mapping by wrapping the source in a ReductionMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class ReductionSourceExtension
	{
		#region Public methods

		public static IReductionMap Reduction( this IReductionSource mapper ) => new ReductionMapper( mapper );

		#endregion
	}
}
