/*
 * Converts point-of-sale sale items into identified sale item records and fills in the structure
 * of composite products. ToIdentifiedSaleItem copies one item and is the building block for the
 * other methods. WithChoicesAndGrills uses it to emit a parent line followed only by those
 * descendants that are choices, grill add-ons or extras, or that contain one.
 * WithValueMealComponents works on an already converted list and looks up each line's product. For
 * value meals it inserts the composition components the order lacks right after the meal line,
 * with zero net price and tax, and stamps default quantities on the components already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.IdentifiedSaleContract;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.IdentifiedSalesUploader
{
    public static class IdentifiedSaleItemExtensions
    {
        public static IdentifiedSaleItem ToIdentifiedSaleItem(this SaleItem item, int defaultQuantity = 0)
        {
            var identifiedSaleItem = new IdentifiedSaleItem()
                {
                    ProductCode = item.ProductCode,
                    Quantity = item.Quantity,
                    QuantityPromo = item.QuantityPromo,
                    NetUnitPrice = item.NetUnitPrice,
                    UnitPrice = item.UnitPrice,
                    TaxUnitAmount = item.TaxUnitAmount,
                    Level = item.Level,
                    ProductType = item.ProductType.ToString(),
                    DiscountedPrice = item.TotalPrice,
                };

            // Promotion fields are copied only when a promotion was applied, and only then is
            // ReplicatePromotionId called on the source sale item.
            if (item.PromotionApplied != null)
            {
                identifiedSaleItem.PromotionId = item.PromotionApplied.PromotionId;
                identifiedSaleItem.PromotionCounter = item.PromotionApplied.PromotionCounter;
                identifiedSaleItem.Eligible = item.PromotionApplied.Eligible;
                item.ReplicatePromotionId();
            }


            // Child lines (Level above zero) take the supplied default quantity and have net unit
            // price and tax zeroed; top-level lines keep their prices and never get
            // DefaultQuantity set here.
            if (item.Level > 0)
            {
                identifiedSaleItem.DefaultQuantity = defaultQuantity;
                identifiedSaleItem.NetUnitPrice = decimal.Zero;
                identifiedSaleItem.TaxUnitAmount = decimal.Zero;
            }

            return identifiedSaleItem;
        }

        public static IEnumerable<IdentifiedSaleItem> WithValueMealComponents(this IEnumerable<IdentifiedSaleItem> identifiedSaleItems, SaleType saleType, IProductsDb productsDb)
        {
            // The list is materialised so component lines can be inserted into it; the loop below
            // walks a second copy, so those insertions do not disturb the enumeration that drives
            // them.
            var items = identifiedSaleItems.ToList();

            // Each line's product is loaded once and kept with it in a ValueMealItem, so the
            // value-meal filter and the decomposition share the same lookup.
            items.ToList().Select(i => new ValueMealItem()
                                  {
                                      Item = i,
                                      Product = productsDb.LoadProductByCode(i.ProductCode)
                                  })
                 .Where(c => c.Product.ProductClass == ProductDbClass.ValueMeal)
                 .Each(c =>
                           {
                               DecomposeItem(saleType, productsDb, c, items);
                               return;
                           });

            return items;
        }

        public static void SetQuantities(this IdentifiedSaleItem identifiedSaleItem, int quantity, int defaultQuantity)
        {
            identifiedSaleItem.Quantity = quantity;
            identifiedSaleItem.DefaultQuantity = defaultQuantity;
        }

        private static void DecomposeItem(SaleType saleType, IProductsDb productsDb, ValueMealItem item, List<IdentifiedSaleItem> items)
        {
            // The range runs from the line after the meal up to, but not including, the first line
            // whose Level is not greater than the meal's. The query is lazy and re-runs for every
            // component, so it also sees lines inserted by earlier passes of the loop.
            var identifiedSaleItems = items.SkipWhile(i => i != item.Item)
                                            .Skip(1)
                                            .TakeWhile(i => i.Level > item.Item.Level);

            // This is the insertion cursor. For example, with the meal at index 2 and components A
            // then C missing, A goes to index 3 and C to index 4, in composition order ahead of
            // the meal's existing children, which shift down.
            var indexOfLevel0 = items.IndexOf(item.Item);

            item.Product.CompositionList.Each(productDbComponent =>
                {
                    // Only direct children, exactly one level below the meal, count as a match;
                    // deeper lines in the range are ignored.
                    var component = identifiedSaleItems.FirstOrDefault(i => i.ProductCode == productDbComponent.Code && i.Level == item.Item.Level + 1);

                    if (component == null)
                    {
                        var product = productsDb.LoadProductByCode(productDbComponent.Code);
                        var i = new IdentifiedSaleItem()
                            {
                                ProductCode = productDbComponent.Code,
                                Quantity = productDbComponent.DefaultQuantity,
                                DefaultQuantity = productDbComponent.DefaultQuantity,
                                QuantityPromo = 0,
                                NetUnitPrice = decimal.Zero,
                            };

                        // The unit price comes from the product's price list entry keyed by the
                        // sale type's name, and falls back to zero when that sale type has no
                        // price.
                        i.UnitPrice = product.PriceList.Pricing.ContainsKey(saleType.ToString())
                                      ? product.PriceList.Pricing[saleType.ToString()]
                                      : decimal.Zero;

                        i.TaxUnitAmount = decimal.Zero;
                        i.Level = item.Item.Level + 1;
                        i.ProductType = product.ProductClass.ToString();
                        // The inserted line inherits the meal line's promotion id.
                        i.PromotionId = item.Item.PromotionId;

                        items.Insert(++indexOfLevel0, i);
                    }
                    else
                    {
                        // A component already on the order keeps its quantity from the point of
                        // sale; only its default quantity is set to the composition default.
                        component.DefaultQuantity = productDbComponent.DefaultQuantity;
                    }
                });
        }

        /// <summary>
        /// The parent line is converted eagerly with default quantity 0, while the descendant lines
        /// form a deferred query, so the flattening, product lookups and conversions run only when
        /// the result is enumerated.
        /// </summary>
        public static IEnumerable<IdentifiedSaleItem> WithChoicesAndGrills(this SaleItem saleItem, IEnumerable<SaleItem> childrenItems, SaleType saleType,
                                                                           IProductsDb productsDb)
        {
            var identifiedSaleItems = new List<IdentifiedSaleItem>();

            identifiedSaleItems.Add(saleItem.ToIdentifiedSaleItem());

            var choiceItems = childrenItems.FlattenWithParent(c => c.Children, saleItem)
                                           .SelectMany(c => c.Item.ToChoiceOrGrillItem(saleType, productsDb, c.Parent));

            return identifiedSaleItems.Concat(choiceItems);
        }

        private static IEnumerable<IdentifiedSaleItem> ToChoiceOrGrillItem(this SaleItem saleItem, SaleType saleType, IProductsDb productsDb, SaleItem parent)
        {
            // An item with any choice or grill add-on or extra among its descendants is kept,
            // whatever its own kind.
            var containsChoiceOrGrill = saleItem.Children.Flatten(c => c.Children).Any(c => c.IsChoice() || c.IsGrillAddOrXtra());
            var defaultQuantities = parent.GetDefaultQuantities(saleItem, productsDb);

            if (containsChoiceOrGrill)
            {
                return new[] { saleItem.ToIdentifiedSaleItem(defaultQuantities) };
            }

            if (saleItem.IsChoice())
            {
                return new[] { saleItem.ToIdentifiedSaleItem(defaultQuantities) };
            }

            if (saleItem.IsGrillAddOrXtra())
            {
                var identifiedSaleItem = saleItem.ToIdentifiedSaleItem(defaultQuantities);

                // For example, quantity 1 with default quantity 2 is reported as 3.
                // DefaultQuantity is only set by ToIdentifiedSaleItem when Level is above zero.
                identifiedSaleItem.Quantity = identifiedSaleItem.Quantity + identifiedSaleItem.DefaultQuantity;
                return new[] { identifiedSaleItem };
            }

            // Any other line, with no choice or grill add-on or extra in itself or below it,
            // produces no output.
            return Enumerable.Empty<IdentifiedSaleItem>();
        }

        /// <summary>
        /// Pairs a converted line with its loaded product record for the value meal pass.
        /// </summary>
        private class ValueMealItem
        {
            public IdentifiedSaleItem Item { get; set; }

            public Product Product { get; set; }
        }
    }
}
