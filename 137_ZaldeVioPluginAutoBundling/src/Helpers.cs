/*
 * Extension methods that read ProductDbComponent and SaleItem values for quantity, mandatory and
 * pricing rules. A component with FlexibleChoice false is fixed: its DefaultQuantity serves as
 * both minimum and maximum, while flexible ones use MinQuantity and MaxQuantity. The pricing
 * helpers walk the Children tree of a sale item recursively.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.AutoBundling
{
    [ExcludeFromCodeCoverage]
    public static class Helpers
    {
        public static int ComponentMinQty(this ProductDbComponent choice)
        {
            return !choice.FlexibleChoice ? choice.DefaultQuantity : choice.MinQuantity;
        }

        /// <summary>
        /// Yields only 0 or 1, never the remaining count: Quantity 3 with QuantityPromo 1 gives 1,
        /// Quantity 2 with QuantityPromo 2 gives 0, and any item with a promotion applied gives 0.
        /// </summary>
        public static int GetUsableQuantity(this SaleItem item)
        {
            if (item.PromotionApplied != null) return 0;
            if (item.Quantity - item.QuantityPromo < 1) return 0;
            return 1;
        }

        public static int ComponentMaxQty(this ProductDbComponent choice)
        {
            return !choice.FlexibleChoice ? choice.DefaultQuantity : choice.MaxQuantity;
        }

        public static bool ChoiceIsMandatory(this ProductDbComponent choice)
        {
            return !choice.FlexibleChoice ? (choice.DefaultQuantity > 0) : (choice.MinQuantity > 0);
        }

        /// <summary>
        /// Fixed choices are never optional; a flexible one is optional only when MaxQuantity
        /// exceeds MinQuantity.
        /// </summary>
        public static bool ChoiceIsOptional(this ProductDbComponent choice)
        {
            return choice.FlexibleChoice ? (choice.MaxQuantity > choice.MinQuantity) : false;
        }

        public static decimal GetPriceWithGrill(this SaleItem item)
        {
            return item.UnitPrice + item.Children.GetGrillPrice();
        }

        /// <summary>
        /// Sums UnitPrice times GrilledQuantity over every descendant, so an item at 5.00 with one
        /// child at 0.50 grilled twice gets 6.00 from GetPriceWithGrill.
        /// </summary>
        private static decimal GetGrillPrice(this IEnumerable<SaleItem> children)
        {
            var result = 0M;

            foreach (var saleItem in children)
            {
                result += (saleItem.UnitPrice * (decimal) saleItem.GrilledQuantity);
                result += saleItem.Children.GetGrillPrice();
            }

            return result;
        }

        /// <summary>
        /// Follows only the first child at each level: if it has a grilled quantity, returns its
        /// absolute UnitPrice plus 1 (a child at -0.30 gives 1.30), otherwise recurses into that
        /// child's children; no children gives 0.
        /// </summary>
        public static decimal GetGrillPriority(this IEnumerable<SaleItem> children)
        {
            foreach (var saleItem in children)
            {
                if (saleItem.GrilledQuantity != 0)
                {
                    return Math.Abs(saleItem.UnitPrice) + 1;
                }

                return saleItem.Children.GetGrillPriority();
            }

            return 0;
        }
    }
}
