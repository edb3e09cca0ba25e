/*
 * Empty base for results of promotion actions; the KnownType list lets DataContract serialization
 * handle each listed concrete response when a value is declared as this base type.
 */
using System;
using System.Runtime.Serialization;
using PromotionEngine.Core.ActionResponses;
namespace PromotionEngine.Core
{
    [Serializable]
    [KnownType(typeof(AddItemResponse))]
    [KnownType(typeof(ReplaceItemResponse))]
    [KnownType(typeof(SetItemPriceResponse))]
    [KnownType(typeof(SetItemQuantityResponse))]
    [KnownType(typeof(SetSaleDiscountResponse))]
    [KnownType(typeof(SplitItemResponse))]
    [KnownType(typeof(MoneyBackResponse))]
    [KnownType(typeof(GenerateCheckoutCouponResponse))]
    public abstract class PromotionActionResponse
    {
    }
}
