/*
 * Three implicitly numbered sale types: EAT_IN is 0, TAKE_OUT is 1 and OTHER is 2.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public enum SaleType
	{
		EAT_IN,
		TAKE_OUT,
		OTHER
	}
}
