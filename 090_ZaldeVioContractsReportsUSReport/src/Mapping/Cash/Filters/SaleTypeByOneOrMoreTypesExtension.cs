/*
 * Extension method that narrows a sale-type mapping to elements whose name matches any of the
 * given SaleType values.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public static class SaleTypeByOneOrMoreTypesExtension
	{
		#region Public methods

		public static ISaleTypeMap OfTypes( this ISaleTypeMap mapper, params SaleType[] types )
		{
			return new SaleTypeByOneOrMoreTypesFilter(mapper, types);
		}

		#endregion
	}
}
