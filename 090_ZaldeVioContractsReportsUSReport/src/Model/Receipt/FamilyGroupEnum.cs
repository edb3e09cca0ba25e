/*
 * Receipt family groups, numbered implicitly from 0 to 11 with Undefined last; these numbers are
 * unrelated to FamilyGroupName's explicit codes.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public enum FamilyGroupEnum
    {
        BreakfastEntree,
        BreakfastSide,
        RegularEntree,
        Fries,
        Dessert,
        Shakes,
        BreakfastDrink,
        RegularDrink,
        NonProduct,
        GiftCoupon,
        Salads,
        Undefined
    };
}
