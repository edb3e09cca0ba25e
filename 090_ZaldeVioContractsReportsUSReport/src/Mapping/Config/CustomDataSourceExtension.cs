/*
 * Extension method that starts a CustomData mapping by wrapping the source in a new
 * CustomDataMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	public static class CustomDataSourceExtension
	{
		#region Public methods

		public static ICustomDataMap CustomData( this ICustomDataSource mapper ) 
			=> new CustomDataMapper( mapper );

		#endregion
	}
}
