/*
 * Extension method that starts a Tax mapping by wrapping the source in a TaxMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class TaxSourceExtension
	{
		#region Public methods

		public static ITaxMap Tax( this ITaxSource mapper ) => new TaxMapper( mapper );

		#endregion
	}
}
