/*
 * Converts sale line items between framework and core types, both singly and as lists. The list
 * methods turn a null sequence into an empty list and map each element through the single-item
 * methods. The single-item methods copy the same set of fields one for one in both directions.
 * SaleMapper uses the list methods for a sale's SaleItems.
 */
using System.Collections.Generic;
using System.Linq;
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    internal static class SaleItemMapper
    {
        /// <summary>
        /// Returning an empty list for null means callers, including SaleMapper, always get a list
        /// back. For example, a framework sale whose SaleItems is null becomes a core sale with
        /// zero items, and mapping it back yields an empty list, not null.
        /// </summary>
        public static List<CoreSchema.SaleItem> ToCoreObjects(this IEnumerable<FWSchema.SaleItem> origin)
        {
            if (origin is null)
                return new List<CoreSchema.SaleItem>();

            // A null element is not skipped: ToCoreObject returns null for it, so the result keeps
            // the same length and order, with null in that slot.
            return origin.Select(saleItem => saleItem.ToCoreObject()).ToList();
        }

        public static List<FWSchema.SaleItem> ToFrameworkObjects(this IEnumerable<CoreSchema.SaleItem> origin)
        {
            if (origin is null)
                return new List<FWSchema.SaleItem>();

            return origin.Select(saleItem => saleItem.ToFrameworkObject()).ToList();
        }

        public static CoreSchema.SaleItem ToCoreObject(this FWSchema.SaleItem origin)
        {
            if (origin is null) return null;

            // Prices and totals are copied as stored, not recomputed, so TotalPrice agrees with
            // UnitPrice times Qty after mapping only if it did before. Active and promotion
            // counters likewise pass through unchanged.
            return new CoreSchema.SaleItem
            {
                Code = origin.Code,
                Eligible = origin.Eligible,
                Level = origin.Level,
                Name = origin.Name,
                NetUnitPrice = origin.NetUnitPrice,
                Parent = origin.Parent,
                PromotionCounter = origin.PromotionCounter,
                PromotionId = origin.PromotionId,
                Qty = origin.Qty,
                QuantityPromo = origin.QuantityPromo,
                Seq = origin.Seq,
                TaxUnitAmount = origin.TaxUnitAmount,
                TotalPrice = origin.TotalPrice,
                UnitPrice = origin.UnitPrice,
                NonProduct = origin.NonProduct,
                FamilyGroup = origin.FamilyGroup,
                ProductSetAlias = origin.ProductSetAlias,
                IsCanAdd = origin.IsCanAdd,
                IsExtra = origin.IsExtra,
                IsChoice = origin.IsChoice,
                IsCostInclusive = origin.IsCostInclusive,
                ReferencePrice = origin.ReferencePrice,
                ActivePromotionId = origin.ActivePromotionId,
                ActivePromotionCounter = origin.ActivePromotionCounter,
                ActiveStepNumber = origin.ActiveStepNumber,
                ActiveOfferId = origin.ActiveOfferId
            };
        }
        public static FWSchema.SaleItem ToFrameworkObject(this CoreSchema.SaleItem origin)
        {
            if (origin is null) return null;

            // The field list mirrors ToCoreObject; a property copied in one direction but not the
            // other would be lost on a round trip through the engine.
            return new FWSchema.SaleItem
            {
                Code = origin.Code,
                Eligible = origin.Eligible,
                Level = origin.Level,
                Name = origin.Name,
                NetUnitPrice = origin.NetUnitPrice,
                Parent = origin.Parent,
                PromotionCounter = origin.PromotionCounter,
                PromotionId = origin.PromotionId,
                Qty = origin.Qty,
                QuantityPromo = origin.QuantityPromo,
                Seq = origin.Seq,
                TaxUnitAmount = origin.TaxUnitAmount,
                TotalPrice = origin.TotalPrice,
                UnitPrice = origin.UnitPrice,
                NonProduct = origin.NonProduct,
                FamilyGroup = origin.FamilyGroup,
                ProductSetAlias = origin.ProductSetAlias,
                IsCanAdd = origin.IsCanAdd,
                IsExtra = origin.IsExtra,
                IsChoice = origin.IsChoice,
                IsCostInclusive = origin.IsCostInclusive,
                ReferencePrice = origin.ReferencePrice,
                ActivePromotionId = origin.ActivePromotionId,
                ActivePromotionCounter = origin.ActivePromotionCounter,
                ActiveStepNumber = origin.ActiveStepNumber,
                ActiveOfferId = origin.ActiveOfferId
            };
        }
    }
}
