/*
 * Abstract root of the promotion action responses. The KnownType list lets data-contract
 * serialization write and read the eight listed subtypes through a base-typed member such as
 * ActionSetItem.Actions.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    [KnownType(typeof(AddItemResponse))]
    [KnownType(typeof(ReplaceItemResponse)), KnownType(typeof(SetItemPriceResponse))]
    [KnownType(typeof(SetItemQuantityResponse)), KnownType(typeof(SetSaleDiscountResponse))]
    [KnownType(typeof(MoneyBackResponse)), KnownType(typeof(SplitItemResponse))]
    [KnownType(typeof(GenerateCheckoutCouponResponse)), System.Serializable]
    public abstract class PromotionActionResponse
    {

    }
}
