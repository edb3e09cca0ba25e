/*
 * FromDictionary reads these values by name or by number through Enum.Parse.
 */
namespace ZaldeVio.Contracts.PosContracts.CheckoutCoupon
{
    public enum CouponType
    {
        CheckoutCoupon,
        Barcode
    }
}
