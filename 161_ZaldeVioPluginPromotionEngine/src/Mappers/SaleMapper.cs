/*
 * Converts a sale between framework and core types. Header fields are copied directly, and the
 * SaleItems list goes through SaleItemMapper. Both directions copy the same fields, so a sale sent
 * through the engine and back keeps each copied header value. A null sale maps to null.
 */
using System;
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    internal static class SaleMapper
    {
        public static CoreSchema.Sale ToCoreObject(this FWSchema.Sale origin)
        {
            if (origin is null) return null;
            // Amounts such as NetTotalAmount, TaxTotalAmount and the BeforeDiscount totals are
            // copied as they are, not recomputed from SaleItems. SaleItems is mapped through a
            // static-form call, which behaves like the extension form and turns null into an empty
            // list.
            return new CoreSchema.Sale
            {
                Amount = origin.Amount,
                AppliedPromotionsInt = origin.AppliedPromotionsInt,
                HasExclusivePromotion = origin.HasExclusivePromotion,
                CreatedAt = origin.CreatedAt,
                DayPart = origin.DayPart,
                NetTotalAmount = origin.NetTotalAmount,
                OrderTakerPlatform = origin.OrderTakerPlatform,
                SaleItems = SaleItemMapper.ToCoreObjects(origin.SaleItems),
                TaxTotalAmount = origin.TaxTotalAmount,
                Type = origin.Type,
                TransactionKind = origin.TransactionKind,
                BeforeDiscountNetTotalAmount = origin.BeforeDiscountNetTotalAmount,
                BeforeDiscountTaxTotalAmount = origin.BeforeDiscountTaxTotalAmount,
                SaleStatus = origin.SaleStatus
            };
        }

        public static FWSchema.Sale ToFrameworkObject(this CoreSchema.Sale origin)
        {
            if (origin is null) return null;
            // Mirror of ToCoreObject; a null core SaleItems also comes back as an empty list
            // rather than null.
            return new FWSchema.Sale
            {
                Amount = origin.Amount,
                AppliedPromotionsInt = origin.AppliedPromotionsInt,
                HasExclusivePromotion = origin.HasExclusivePromotion,
                CreatedAt = origin.CreatedAt,
                DayPart = origin.DayPart,
                NetTotalAmount = origin.NetTotalAmount,
                OrderTakerPlatform = origin.OrderTakerPlatform,
                SaleItems = SaleItemMapper.ToFrameworkObjects(origin.SaleItems),
                TaxTotalAmount = origin.TaxTotalAmount,
                Type = origin.Type,
                TransactionKind = origin.TransactionKind,
                BeforeDiscountNetTotalAmount = origin.BeforeDiscountNetTotalAmount,
                BeforeDiscountTaxTotalAmount = origin.BeforeDiscountTaxTotalAmount,
                SaleStatus = origin.SaleStatus
            };
        }
    }
}
