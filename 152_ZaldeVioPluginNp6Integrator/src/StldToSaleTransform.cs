/*
 * Converts an STLD XML view of one POS transaction into a Sale object. StldToSale reads the Trx
 * element and its Order child and fills the sale header from required attributes. It then adds
 * tenders, discounts, offers or rewards, promotions, customer, dates, order source, day part and
 * transaction kind. Sale items come from nested Item elements through ParseSaleItems,
 * ParseSaleItem and ToSaleItem, which call each other recursively. Tender discounts and per-item
 * promotion discounts are merged into one Discounts list and collapsed by DiscountId. Small
 * switch-based mappers turn the feed's strings and codes into domain enums, and no state is kept
 * between calls.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.Np6Integrator
{
    public static class StldToSaleTransform
    {
        /// <summary>
        /// Expects stldView to hold a Trx child, which in turn holds an Order child; without Trx
        /// the call fails at once with a NullReferenceException. The order of the steps below
        /// matters: Offers must be set before the item-promotion block reads sale.Offers, and the
        /// discount merge must run after both discount sources have been added.
        /// </summary>
        public static Sale StldToSale(this XElement stldView)
        {
            XElement trxElement = stldView.Element(StldXmlNames.TrxElement);
            XElement orderElement = trxElement.Element(StldXmlNames.OrderElement);

            // TotalAmount and TaxTotalAmount are taken from the order as given, while the two
            // before-discount totals are sums over the top-level items. TenderPos needs an order
            // key of at least seven characters, or Substring throws ArgumentOutOfRangeException.
            var sale = new Sale
            {
                OrderKey = stldView.GetOrderKey(),
                TotalAmount = orderElement.GetRequiredAttribute<decimal>(StldXmlNames.TotalAmount),
                TaxTotalAmount =
                    orderElement.GetRequiredAttribute<decimal>(StldXmlNames.TaxTotalAmount),
                BeforeDiscountTaxTotalAmount = ParseBeforeDiscountTaxTotalAmount(orderElement),
                BeforeDiscountTotalAmount = ParseBeforeDiscountTotalAmount(orderElement),
                SaleStatus = FromNp6SaleStatus(trxElement.GetRequiredAttribute(StldXmlNames.StatusAttribute)),
                SaleItems = ParseSaleItems(orderElement.Elements(StldXmlNames.ItemElement)),
                Type = FromNp6SaleType(orderElement.GetRequiredAttribute(StldXmlNames.TypeAttribute)),
                TenderPos =
                    orderElement.GetRequiredAttribute(StldXmlNames.OrderKey).Substring(0, 7) // 34790012409109 -> 3479001
            };

            // Without a Tenders element, neither TenderItems nor the tender-based Discounts are
            // assigned here.
            if (orderElement.HasElement(StldXmlNames.TendersElement))
            {
                var tendersElement = orderElement.Element(StldXmlNames.TendersElement);

                sale.TenderItems = tendersElement.Elements(StldXmlNames.TenderElement).ToTenderItemCollection();

                // Tenders of kind 1, 2, 3 or 8 also count as discounts. The Any check only decides
                // whether Discounts is assigned at all, so when no tender has one of these kinds,
                // Discounts keeps whatever value it already had.
                if (
                    tendersElement.Elements(StldXmlNames.TenderElement).Any(element =>
                    {
                        var tenderKind = element.GetRequiredElement<int>(StldXmlNames.TenderKind);
                        return tenderKind == 1 || tenderKind == 2 || tenderKind == 3 || tenderKind == 8;
                    })
                        )
                {
                    sale.Discounts =
                        tendersElement.Elements(StldXmlNames.TenderElement)
                            .Where(element =>
                            {
                                var tenderKind = element.GetRequiredElement<int>(StldXmlNames.TenderKind);
                                return tenderKind == 1 || tenderKind == 2 || tenderKind == 3 || tenderKind == 8;
                            })
                            .Select(element =>
                            {
                                // Kind 3 maps to DiscountType 1, and kinds 1, 2 and 8 all map to
                                // 0. For example, a kind 3 tender of 2.00 with id 40 becomes
                                // Discount { DiscountId 40, DiscountType 1, DiscountAmount 2.00 }.
                                var dataKind = element.GetRequiredElement<int>(StldXmlNames.TenderKind);
                                return new Discount
                                {
                                    DiscountId = element.GetRequiredElement<int>(StldXmlNames.TenderId),
                                    DiscountType = dataKind == 2 ? 0 : dataKind == 3 ? 1 : 0,
                                    DiscountAmount = element.GetRequiredElement<decimal>(StldXmlNames.TenderAmount)
                                };
                            })
                            .ToList();
                }

            }

            // Gross is net plus tax, so a TotalAmount of 10.00 with a TaxTotalAmount of 1.50 gives
            // 11.50.
            sale.GrossAmount = sale.TotalAmount + sale.TaxTotalAmount;

            // TransactionKind may be set twice. If the attribute checked near the end of the
            // method is also present, its mapping through FromNp6TrasactionKind replaces this one.
            if (orderElement.HasAttribute(StldXmlNames.TransactionKind))
            {
                sale.TransactionKind = FromStldTrasactionKind(orderElement.GetAttribute(StldXmlNames.TransactionKind));
            }

            if (orderElement.HasAttribute(StldXmlNames.BusinessDay))
            {
                sale.BusinessDay = orderElement.GetAttribute<int>(StldXmlNames.BusinessDay);
            }
            
            // Both the offer and reward branches pass the Promotions element, which may be null.
            // The called method then skips the lookup of the matching promotion.
            if (orderElement.HasElement(StldXmlNames.OffersElement))
            {
                sale.Offers = FromOffersToOffers(orderElement.Element(StldXmlNames.OffersElement),
                    orderElement.Element(StldXmlNames.PromotionsElement));
            }
            
            // When both Offers and Rewards elements exist, the reward-based Offers replaces the
            // one built just above.
            if (orderElement.HasElement(StldXmlNames.RewardsElement))
            {
                sale.Offers = FromRewardsToOffers(orderElement.Element(StldXmlNames.RewardsElement),
                    orderElement.Element(StldXmlNames.PromotionsElement));
            }
            
            if (orderElement.HasElement(StldXmlNames.PromotionsElement))
                sale.Promotions = orderElement.Element(StldXmlNames.PromotionsElement).ToPromotions();

            // Only top-level sale items are checked here, and child items are not examined. Each
            // promoted item adds one Discount, so several items that share a promotion produce
            // duplicate ids, which the merge below collapses.
            if (sale.SaleItems != null && sale.SaleItems.Any(item => item.PromotionApplied != null))
            {
                sale.Discounts =
                    (sale.Discounts ?? new List<Discount>()).Concat(
                    sale.SaleItems
                        .Where(item => item.PromotionApplied != null)
                        .Select(item =>
                        {
                            var dataDiscountId = item.PromotionApplied.PromotionId;
                            // Type 5 marks a plain item promotion. If the sale-level offer or
                            // reward has the same PromotionId, the discount takes the offer's Id
                            // and becomes type 4 for a reward or 3 for an offer. For example, an
                            // item promotion 77 with Offers { PromotionId 77, Id 12, Reward true }
                            // gives DiscountId 12 and type 4.
                            var dataDiscountType = 5;

                            if (sale.Offers != null && sale.Offers.PromotionId == item.PromotionApplied.PromotionId)
                            {
                                dataDiscountId = sale.Offers.Id;
                                dataDiscountType = sale.Offers.Reward ? 4 : 3;
                            }

                            var discount =
                                new Discount
                                {
                                    DiscountId = (int)dataDiscountId,
                                    DiscountType = dataDiscountType,
                                    DiscountAmount = item.PromotionApplied.DiscountAmount
                                };
                            return discount;
                        })).ToList();
            }

            // Collapses entries that share a DiscountId into one entry that carries their total.
            // For example, id 5 with amounts 1.00 and 2.50 ends as a single id 5 of 3.50. The id
            // sequence is built from the list as it was before the loop. Each pass assigns a new
            // list instead of changing that one, so enumeration is not disturbed.
            if (sale.Discounts != null)
            {
                sale.Discounts.Select(discount => discount.DiscountId).Distinct()
                    .ForEach(i =>
                    {
                        if (sale.Discounts.Any(discount => discount.DiscountId == i))
                        {
                            decimal totalAmount;
                            totalAmount = sale.Discounts.Where(discount => discount.DiscountId == i)
                                .Select(discount => discount.DiscountAmount)
                                .Sum();
                            // Every entry with this id gets the summed total before one of them is
                            // kept, so the entry that survives already holds the full amount no
                            // matter which one Take(1) picks.
                            sale.Discounts.Where(discount => discount.DiscountId == i).Each(discount =>
                            {
                                discount.DiscountAmount = totalAmount;
                            });

                            // The kept entry is appended after all other ids, so merged entries
                            // move to the end of the list in the order their ids are processed.
                            sale.Discounts =
                                                sale.Discounts.Where(discount => !( discount.DiscountId == i))
                                                .Concat(sale.Discounts.Where(discount => (discount.DiscountId == i))
                                                    .Take(1)).ToList();
                        };
                    });
            }

            if (orderElement.HasElement(StldXmlNames.CustomerElement))
            {
                var customerElement = orderElement.Element(StldXmlNames.CustomerElement);

                // When the optional attributes are absent, LoyaltyCardId becomes an empty string
                // and LoyaltyCardType becomes -1. The customer id is required.
                sale.Customer = new Customer
                {
                    Id = customerElement.GetRequiredAttribute<int>(StldXmlNames.CustomerIdAttribute),
                    LoyaltyCardId = customerElement.GetAttribute(StldXmlNames.CustomerLoyaltyCardId, string.Empty),
                    LoyaltyCardType
                        = customerElement.GetAttribute<int>(StldXmlNames.CustomerLoyaltyCardType, -1)
                };
            }

            if (orderElement.HasAttribute(StldXmlNames.SaleDate))
            {
                // The sale date is read as a compact yyyyMMdd string and rebuilt with dashes
                // before parsing. A value shorter than eight characters makes Substring throw.
                var saleDate = orderElement.GetAttribute(StldXmlNames.SaleDate);

                var year = saleDate.Substring(0, 4);
                var month = saleDate.Substring(4, 2);
                var day = saleDate.Substring(6, 2);

                sale.SaleDate = DateTime.Parse(String.Format("{0}-{1}-{2}", year, month, day));

            }

            // This parses the same date attribute again, together with the time. CreatedAt is
            // DateTime.MinValue unless both attributes are present.
            sale.CreatedAt = ParseCreatedAt(orderElement);
            // OrderSource is required and must be numeric, because FromNp6OrderTakerPlatform runs
            // int.Parse on it.
            sale.OrderTakerPlatform = FromNp6OrderTakerPlatform(orderElement.GetRequiredAttribute(StldXmlNames.OrderSource));

            if (orderElement.HasAttribute(StldXmlNames.DayPartAttribute))
            {
                sale.DayPart = orderElement.GetAttribute(StldXmlNames.DayPartAttribute);
            }

            if (orderElement.HasAttribute(StldXmlNames.TransactionKindAttribute))
            {
                sale.TransactionKind = FromNp6TrasactionKind(orderElement.GetAttribute(StldXmlNames.TransactionKindAttribute));
            }
            
            return sale;
        }
        /// <summary>
        /// Walks the same Trx then Order path as StldToSale and returns the raw order key string.
        /// </summary>
        public static string GetOrderKey(this XElement stldView)
        {
            return
                stldView.Element(StldXmlNames.TrxElement)
                    .Element(StldXmlNames.OrderElement)
                    .GetRequiredAttribute(StldXmlNames.OrderKey);

        }

        /// <summary>
        /// Returns the status attribute unmapped; FromNp6SaleStatus turns it into a SaleStatus.
        /// </summary>
        public static string GetSaleStatus(this XElement stldView)
        {
            return
                stldView.Element(StldXmlNames.TrxElement)
                    .GetRequiredAttribute(StldXmlNames.StatusAttribute);
        }
        /// <summary>
        /// The match is exact and case-sensitive. Any other value, null included, falls back to
        /// Open.
        /// </summary>
        public static SaleStatus FromNp6SaleStatus(string status)
        {
            switch (status)
            {
                case "Paid":
                    return SaleStatus.Completed;

                case "Stored":
                    return SaleStatus.Stored;

                case "Voided":
                    return SaleStatus.Canceled;

                default:
                    return SaleStatus.Open;
            }
        }

        /// <summary>
        /// Sums the before-discount tax of the direct Item children of the order only, so nested
        /// child items are not added. An order with no items gives 0.
        /// </summary>
        public static decimal ParseBeforeDiscountTaxTotalAmount(XElement orderElement)
        {
            decimal beforeDiscountTaxTotalAmount = 0m;
            
            orderElement
                .Elements(StldXmlNames.ItemElement)
                .Each(c =>
                {
                    beforeDiscountTaxTotalAmount +=
                        c.GetRequiredAttribute<decimal>(StldXmlNames.BeforeDiscountTax);
                });

            return beforeDiscountTaxTotalAmount;
        }

        /// <summary>
        /// Works like the tax sum above, over direct Item children only. For example, items of 3.00
        /// and 4.50 give 7.50, whatever children they contain.
        /// </summary>
        public static decimal ParseBeforeDiscountTotalAmount(XElement orderElement)
        {
            decimal beforeDiscountTotalAmount = 0m;            

            orderElement
                .Elements(StldXmlNames.ItemElement)
                .Each(c =>
                {
                    beforeDiscountTotalAmount +=
                        c.GetRequiredAttribute<decimal>(StldXmlNames.BeforeDiscountTotalAmount);
                });

            return beforeDiscountTotalAmount;
        }

        public static IList<SaleItem> ParseSaleItems(this IEnumerable<XElement> source)
        {

            return source.Select(ParseSaleItem).ToList();

        }

        /// <summary>
        /// Maps one item and then recurses into its nested Item elements, so the Children tree
        /// follows the XML nesting to any depth. Children is left unassigned on items that have no
        /// nested items.
        /// </summary>
        public static SaleItem ParseSaleItem(XElement saleItem)
        {
            SaleItem item = saleItem.ToSaleItem();
            XElement[] innerItems = saleItem.Elements(StldXmlNames.ItemElement).ToArray();
            if (innerItems.Length > 0)
                item.Children = ParseSaleItems(innerItems);
            return item;
        }

        /// <summary>
        /// Product code, quantity, level, description, unit price and total price are required.
        /// SolvedChoice and GrilledQuantity are read without that requirement.
        /// </summary>
        public static SaleItem ToSaleItem(this XElement source)
        {
            var saleItem = new SaleItem
            {
                ProductCode = source.GetRequiredAttribute<int>(StldXmlNames.ItemProductCode),
                Quantity = source.GetRequiredAttribute<int>(StldXmlNames.ItemQuantity),
                Level = source.GetRequiredAttribute<int>(StldXmlNames.ItemLevel),
                LongName = source.GetRequiredAttribute(StldXmlNames.ItemDescription),
                UnitPrice = source.GetRequiredAttribute<decimal>(StldXmlNames.ItemUnitPrice),
                TotalPrice = source.GetRequiredAttribute<decimal>(StldXmlNames.ItemTotalPrice),
                SolvedChoice = source.GetAttribute<int>(StldXmlNames.SolvedChoiceAttribute),
                GrilledQuantity = source.GetAttribute<int>(StldXmlNames.ItemGrillQty)
            };

            // Each tax-chain child becomes one Tax. The rate is converted with the invariant
            // culture, so a decimal point is expected whatever the machine's culture. Missing
            // amounts default to 0.
            var taxes = source.Elements(StldXmlNames.TaxChainElement)
                .Select(c =>
                {
                    return new Tax
                    {
                        Id = Convert.ToInt32(c.GetAttribute("id")),
                        Rate = Convert.ToDecimal(c.GetAttribute("rate"), CultureInfo.InvariantCulture),
                        BaseAmount = c.GetAttribute("baseAmount", 0m),
                        Amount = c.GetAttribute("amount", 0m),
                        Name = c.GetAttribute("name"),
                        BeforePromotionBaseAmount = c.GetAttribute("BPBaseAmt", 0m),
                        BeforePromotionAmount = c.GetAttribute("BPAmount", 0m)
                    };
                }).ToList();

            saleItem.TaxChain = taxes;

            if(source.HasElement(StldXmlNames.ItemPromotionApplied))
            {
                var itemPromotionAppliedElement = source.Element(StldXmlNames.ItemPromotionApplied);

                var id = itemPromotionAppliedElement.GetAttribute(StldXmlNames.OffersOfferId);
                var type = itemPromotionAppliedElement.GetAttribute(StldXmlNames.PromotionAppliedDiscountType);

                // An OffersItem is built only when the offer id is non-blank and not "-1" and a
                // discount type is present. The reward flag comes from a Rewards element under
                // this item, not under the order.
                if (!string.IsNullOrWhiteSpace(id) && id != "-1" && !string.IsNullOrWhiteSpace(type))
                {
                    var reward = source.HasElement(StldXmlNames.RewardsElement);
                    saleItem.OffersItem = source.Element(StldXmlNames.ItemPromotionApplied).ToOffersItem(reward);
                }
                
                // PromotionApplied is set whenever the promotion-applied element exists, even when
                // no OffersItem was built. The sale-level discount pass relies on it.
                saleItem.PromotionApplied = source.Element(StldXmlNames.ItemPromotionApplied).ToPromotionApplied();
            }

            if (source.HasAttribute(StldXmlNames.ItemQuantityPromoAttribute))
            {
                saleItem.QuantityPromo = source.GetAttribute<int>(StldXmlNames.ItemQuantityPromoAttribute);
            }

            if(source.HasAttribute(StldXmlNames.ItemUnitPrice))
            {
                // Reads the same unit price attribute as UnitPrice. That attribute is already
                // required above, so NetUnitPrice always equals UnitPrice here.
                saleItem.NetUnitPrice = source.GetRequiredAttribute<decimal>(StldXmlNames.ItemUnitPrice);
            }

            if (source.HasAttribute(StldXmlNames.ItemUnitTax))
            {
                saleItem.TaxUnitAmount = source.GetRequiredAttribute<decimal>(StldXmlNames.ItemUnitTax);
            }

            if (source.HasAttribute(StldXmlNames.ItemProductType))
            {
                saleItem.ProductType = FromNp6ProductType(source.GetAttribute(StldXmlNames.ItemProductType));
            }

            if (source.HasAttribute(StldXmlNames.ItemAction))
            {
                saleItem.Action = FromNp6ProductAction(source.GetAttribute(StldXmlNames.ItemAction));
            }

            return saleItem;
        }

        /// <summary>
        /// The discount amount, the original price and the discount type are all required
        /// attributes of the promotion-applied element. The reward flag is passed in by the caller.
        /// </summary>
        public static OffersItem ToOffersItem(this XElement source, bool reward)
        {
            return new OffersItem
            {
                DiscountAmount =
                    source.GetRequiredAttribute<decimal>(StldXmlNames.PromotionAppliedDiscountAmount),
                BeforeOfferPrice =
                    source.GetRequiredAttribute<decimal>(StldXmlNames.PromotionAppliedOriginalPrice),
                DiscountType = source.GetRequiredAttribute(StldXmlNames.PromotionAppliedDiscountType, true),
                Reward = reward
            };
        }

        /// <summary>
        /// Only PromotionId is required. Every other field is set only when its attribute exists
        /// and otherwise keeps the PromotionApplied default.
        /// </summary>
        public static PromotionApplied ToPromotionApplied(this XElement source)
        {
            var promotionApplied = new PromotionApplied
            {
                PromotionId = source.GetRequiredAttribute<int>(StldXmlNames.PromotionAppliedPromotionIdAttribute)
            };

            if (source.HasAttribute(StldXmlNames.ItemViewPromotionCounterAttribute))
            {
                promotionApplied.PromotionCounter = source.GetAttribute<int>(StldXmlNames.ItemViewPromotionCounterAttribute);
            }

            if (source.HasAttribute(StldXmlNames.ItemViewPromotionEligibleAttribute))
            {
                promotionApplied.Eligible = source.GetAttribute<bool>(StldXmlNames.ItemViewPromotionEligibleAttribute);
            }

            if (source.HasAttribute(StldXmlNames.PromotionOriginalPrice))
            {
                promotionApplied.OriginalPrice =
                    source.GetAttribute<decimal>(StldXmlNames.PromotionOriginalPrice);
            }
            if (source.HasAttribute(StldXmlNames.PromotionDiscountAmount))
            {
                promotionApplied.DiscountAmount =
                    source.GetAttribute<decimal>(StldXmlNames.PromotionDiscountAmount);
            }
            if (source.HasAttribute(StldXmlNames.PromotionDiscountType))
            {
                promotionApplied.DiscountType =
                    source.GetAttribute<string>(StldXmlNames.PromotionDiscountType);
            }
            if (source.HasAttribute(StldXmlNames.PromotionOriginalItemPromoQty))
            {
                promotionApplied.OriginalPromoQuantity =
                    source.GetAttribute<int>(StldXmlNames.PromotionOriginalItemPromoQty);
            }
            if (source.HasAttribute(StldXmlNames.PromotionOriginalProductCode))
            {
                promotionApplied.OriginalCode =
                    source.GetAttribute<string>(StldXmlNames.PromotionOriginalProductCode);
            }
            if (source.HasAttribute(StldXmlNames.PromotionHasPromoCode))
            {
                promotionApplied.PromoChoice =
                    source.GetAttribute<bool>(StldXmlNames.PromotionHasPromoCode);
            }
            if (source.HasAttribute(StldXmlNames.PromotionDiscountLimit))
            {
                promotionApplied.DiscountLimit =
                    source.GetAttribute<decimal>(StldXmlNames.PromotionDiscountLimit);
            }
            return promotionApplied;
        }


        /// <summary>
        /// The match is case-sensitive. An empty string maps to ProductWithoutChoice, while null
        /// and any unlisted value map to UnknownProductTypeSoWillBeIgnored.
        /// </summary>
        public static ProductType FromNp6ProductType(string productType)
        {
            switch (productType)
            {
                case "UNDEFINED":
                    return ProductType.Undefined;

                case "RAW_ITEM":
                    return ProductType.RawItem;

                case "PRODUCT":
                    return ProductType.Product;

                case "VALUE_MEAL":
                    return ProductType.ValueMeal;

                case "CHOICE":
                    return ProductType.Choice;

                case "GROUP":
                    return ProductType.Group;

                case "COMMENT":
                    return ProductType.Comment;

                case "OPTION":
                    return ProductType.Option;

                case "NON_FOOD_PRODUCT":
                    return ProductType.Nfp;

                case "COUPONS":
                    return ProductType.Coupon;

                case "":
                    return ProductType.ProductWithoutChoice;

                default:
                    return ProductType.UnknownProductTypeSoWillBeIgnored;

            }      

        }

        internal static ProductAction FromNp6ProductAction(string productAction)
        {
            // ToUpper makes the match case-insensitive, so "add" and "Add" both map to Add. A null
            // argument would throw, and the caller only passes a value when the attribute exists.
            switch (productAction.ToUpper())
            {
                case "RECIPE":
                    return ProductAction.Recipe;
                case "ADD":
                    return ProductAction.Add;
                case "COMMENT":
                    return ProductAction.Comment;
                case "CHOICE":
                    return ProductAction.Choice;
                default:
                    // Unmatched actions yield the enum value -1 produced by a cast.
                    return (ProductAction)(-1);
            }
        }

        /// <summary>
        /// Missing elements default to 0 or an empty string. TenderKind is read from
        /// ItemTenderViewKindElement, not from the TenderKind element used for discount detection.
        /// Enum.Parse on the numeric string returns that number as a TenderKind even when no named
        /// member matches.
        /// </summary>
        public static IList<TenderItem> ToTenderItemCollection(this IEnumerable<XElement> source)
        {
            return source.Select(el => new TenderItem
            {
                TenderId = el.GetElement(StldXmlNames.TenderId, 0),
                Amount = el.GetElement(StldXmlNames.TenderAmount, 0.00m),
                Description = el.GetElement(StldXmlNames.TenderName, ""),
                TenderFiscalIndex = el.GetElement(StldXmlNames.TenderFiscalIndex, 0),
                TenderKind = (TenderKind)Enum.Parse(typeof(TenderKind),
                    el.GetElement(StldXmlNames.ItemTenderViewKindElement, 0).ToString())
            }).ToList();
        }

        /// <summary>
        /// Only the exact values EatIn and TakeOut are recognised; every other value, null
        /// included, is treated as Delivery.
        /// </summary>
        public static SaleType FromNp6SaleType(string saleType)
        {
            switch (saleType)
            {
                case "EatIn":
                    return SaleType.EatIn;

                case "TakeOut":
                    return SaleType.TakeOut;

                default:
                    return SaleType.Delivery;
            }
        }

        /// <summary>
        /// Expects the word "Discount", unlike FromNp6TrasactionKind, which expects "Generic
        /// Discount".
        /// </summary>
        public static TransactionKind FromStldTrasactionKind(string transaction)
        {
            switch (transaction)
            {
                case "Sale":
                    return TransactionKind.Sale;
                case "Discount":
                    return TransactionKind.GenericDiscount;
                default:
                    return TransactionKind.Unknown;
            }
        }

        /// <summary>
        /// Builds a non-reward Offers and then looks for a promotion whose id equals PromotionId,
        /// written with the invariant culture. Each child of the promotions element must carry that
        /// id attribute, or reading its Value throws. DiscountAmount and DiscountType stay unset
        /// when no promotion matches.
        /// </summary>
        public static Offers FromOffersToOffers(this XElement source, XElement promotionsElement = null)
        {
            var offers = new Offers
            {
                Id = source.GetRequiredAttribute<int>(StldXmlNames.OffersOfferId),
                Override = source.GetRequiredAttribute<bool>(StldXmlNames.OffersOverride),
                Applied = source.GetRequiredAttribute<bool>(StldXmlNames.OffersApplied),
                PromotionId = source.GetRequiredAttribute<long>(StldXmlNames.OffersPromotionId),
                Reward = false
            };

            if (promotionsElement == null)
                return offers;

            var promotionElement = promotionsElement.Elements().FirstOrDefault(
                c => c.Attribute(StldXmlNames.PromotionIdAttribute).Value == offers.PromotionId.ToString(CultureInfo.InvariantCulture));

            if (promotionElement == null)
                return offers;

            offers.DiscountAmount = promotionElement.GetRequiredAttribute<decimal>(StldXmlNames.PromotionDiscountAmount);
            offers.DiscountType = promotionElement.GetAttribute(StldXmlNames.PromotionDiscountType, string.Empty);

            return offers;
        }


        /// <summary>
        /// Mirrors FromOffersToOffers but reads the reward attributes and sets Reward to true. In
        /// the item-promotion discount pass, that flag selects type 4 instead of 3.
        /// </summary>
        public static Offers FromRewardsToOffers(this XElement source, XElement promotionsElement = null)
        {
            var offers = new Offers
            {
                Id = source.GetRequiredAttribute<int>(StldXmlNames.RewardsRewardId),
                Override = source.GetRequiredAttribute<bool>(StldXmlNames.RewardsOverride),
                Applied = source.GetRequiredAttribute<bool>(StldXmlNames.RewardsApplied),
                PromotionId = source.GetRequiredAttribute<long>(StldXmlNames.RewardsPromotionId),
                Reward = true
            };

            if (promotionsElement == null)
                return offers;

            var promotionElement = promotionsElement.Elements().FirstOrDefault(
                c => c.Attribute(StldXmlNames.PromotionIdAttribute).Value == offers.PromotionId.ToString(CultureInfo.InvariantCulture));

            if (promotionElement == null)
                return offers;

            offers.DiscountAmount = promotionElement.GetRequiredAttribute<decimal>(StldXmlNames.PromotionDiscountAmount);
            offers.DiscountType = promotionElement.GetAttribute(StldXmlNames.PromotionDiscountType, string.Empty);

            return offers;
        }

        /// <summary>
        /// Maps each Promotion child. The id and the discount amount are required, while the type,
        /// limit, name and exclusivity flag are optional.
        /// </summary>
        public static IList<Promotion> ToPromotions(this XElement source)
        {
            return source.Elements(StldXmlNames.PromotionElement).Select(el => new Promotion
            {
                Id = el.GetRequiredAttribute<long>(StldXmlNames.PromotionIdAttribute),
                DiscountAmount = el.GetRequiredAttribute<decimal>(StldXmlNames.PromotionDiscountAmount),
                DiscountType = el.GetAttribute<string>(StldXmlNames.PromotionDiscountType),
                DiscountLimit = el.GetAttribute<string>(StldXmlNames.PromotionDiscountLimit),
                PromotionName = el.GetAttribute<string>(StldXmlNames.PromotionName),
                Exclusive = el.GetAttribute<bool>(StldXmlNames.PromotionExclusiveAttribute)
            }).ToList();
        }

        private static DateTime ParseCreatedAt(XElement orderElement)
        {
            // Both the date and the time must be present; otherwise DateTime.MinValue is returned.
            if (!orderElement.HasAttribute(StldXmlNames.SaleTime) || !orderElement.HasAttribute(StldXmlNames.SaleDate)) return DateTime.MinValue;

            var saleDateString = orderElement.GetAttribute(StldXmlNames.SaleDate);
            var strYear = saleDateString.Substring(0, 4);
            var strMonth = saleDateString.Substring(4, 2);
            var strDay = saleDateString.Substring(6, 2);


            // The time is read as HHmmss, so a value of 093005 becomes 09:30:05. A string shorter
            // than six characters makes Substring throw.
            var saleTimeString = orderElement.GetAttribute(StldXmlNames.SaleTime);
            var strHour = saleTimeString.Substring(0, 2);
            var strMinute = saleTimeString.Substring(2, 2);
            var strSecond = saleTimeString.Substring(4, 2);

            return DateTime.Parse("{0}-{1}-{2} {3}:{4}:{5}".Fmt(strYear, strMonth, strDay, strHour, strMinute, strSecond));
        }

        public static OrderTakerPlatform FromNp6OrderTakerPlatform(string orderSrc)
        {
            // A non-numeric source throws FormatException. Source 8 maps to Kiosk, 9 to Register,
            // and any other number to Tablet.
            var source = int.Parse(orderSrc);

            switch (source)
            {
                case 8:
                    return OrderTakerPlatform.Kiosk;
                case 9:
                    return OrderTakerPlatform.Register;
                default:
                    return OrderTakerPlatform.Tablet;

            }
        }

        /// <summary>
        /// Reads the attribute that StldToSale checks last, so when it is present its result
        /// replaces the one from FromStldTrasactionKind.
        /// </summary>
        public static TransactionKind FromNp6TrasactionKind(string transaction)
        {
            switch (transaction)
            {
                case "Sale":
                    return TransactionKind.Sale;
                case "Generic Discount":
                    return TransactionKind.GenericDiscount;
                default:
                    return TransactionKind.Unknown;
            }
        }
    }
}
