/*
 * Family groups keyed by explicit, non-contiguous codes that range from 48 to 57.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
	public enum FamilyGroupName
	{
		BREAKFAST_ENTREE = 48,
		REGULAR_ENTREE = 50,
		SHAKES = 53,
		REGULAR_DRINK = 55,
		NON_PRODUCT = 56,
		GIFT_COUPON = 57
	}
}
