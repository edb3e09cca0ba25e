/*
 * Extension method that starts a Void mapping by wrapping the source in a VoidMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class VoidSourceExtension
	{
		#region Public methods

		public static IVoidMap Void( this IVoidSource mapper ) => new VoidMapper( mapper );

		#endregion
	}
}
