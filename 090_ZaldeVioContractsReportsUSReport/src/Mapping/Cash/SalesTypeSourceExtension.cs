/*
 * Extension method that starts a sale-type mapping, yielding SaleType elements that OfTypes can
 * filter further.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class SalesTypeSourceExtension
	{
		#region Public methods

		public static ISaleTypeMap SaleType( this ISalesTypeSource mapper )
		{
			return new SalesTypeMapper( mapper );
		}

		#endregion
	}
}
