/*
 * Converts point-of-sale order XML into contract objects: the sale, its items, tenders, offers,
 * promotions, discounts, custom data and view records. `ToSale` is the entry point. It reads
 * required attributes, then optional attributes and child elements, then builds a single discount
 * list from tender lines and item promotions. Items are linked into a parent/child tree in
 * document order through a shared level stack in `ParseItem`. Numeric codes are turned into enums
 * by the `FromNp6*` mappers; `ParseCreatedAt` joins the date and time attributes.
 */
namespace ZaldeVio.Plugin.Np6ViewAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Framework;
    using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Plugin.Np6ViewAdapter.Objects;

    public static class TransformExtension
    {
        /// <summary>
        /// Builds a `Sale` from a view element; every required attribute must be present, and each
        /// optional one is applied only when it exists. Discounts are gathered last because they
        /// depend on the already-built `SaleItems` and `Offers`.
        /// </summary>
        public static Sale ToSale(this XElement source)
        {
            // Items and tenders are read in document order; `SaleItems` holds only level-0 items,
            // with deeper items nested under them as children.
            var sale = new Sale
            {
                OrderKey = source.GetRequiredAttribute(ViewXmlNames.ViewOrderKeyAttribute),
                TotalAmount = source.GetRequiredAttribute<decimal>(ViewXmlNames.ViewTotalAmountAttribute),
                GrossAmount =
                    source.GetRequiredAttribute<decimal>(ViewXmlNames.ViewGrossAmountAttribute),
                SaleStatus = FromNp6SaleStatus(source.GetRequiredAttribute(ViewXmlNames.ViewSaleStatusAttribute)),
                SaleItems = ToSaleItemCollection(source.Elements(ViewXmlNames.ItemViewElement)),
                TenderItems = ToTenderItemCollection(source.Elements(ViewXmlNames.ItemTenderViewElement)),
                CustomData = ToCustomData(source.Elements(ViewXmlNames.CustomInfoElement)),
                BeforeDiscountTotalAmount = source.GetRequiredAttribute<decimal>(ViewXmlNames.ViewBeforeDiscountTotalAmountAttribute),
                TaxTotalAmount = source.GetRequiredAttribute<decimal>(ViewXmlNames.ViewTotalTaxAttribute),
                BeforeDiscountTaxTotalAmount = source.GetRequiredAttribute<decimal>(ViewXmlNames.ViewBeforeDiscountTotalTaxAttribute),
                Type = FromNp6SaleType(source.GetRequiredAttribute(ViewXmlNames.ViewTypeAttribute))
            };

            if (source.HasAttribute(ViewXmlNames.ViewPodTypeAttribute))
            {
                // The attribute is read as an integer with 0 as the fallback and cast to
                // `PodType`, so any number is accepted, even one with no named member.
                sale.PodType = (PodType)source.GetAttribute(ViewXmlNames.ViewPodTypeAttribute, 0);
            }

            if (source.HasAttribute(ViewXmlNames.ViewBusinessDayAttribute))
            {
                sale.BusinessDay = source.GetAttribute(ViewXmlNames.ViewBusinessDayAttribute, 0);
            }

            if (source.HasAttribute(ViewXmlNames.ViewTenderPosAttribute))
            {
                sale.TenderPos = source.GetAttribute(ViewXmlNames.ViewTenderPosAttribute, string.Empty);
            }

            if (source.HasElement(ViewXmlNames.OffersElement))
            {
                // The promotions element is passed even when absent (null). `ToOffers` then
                // returns the offer without discount amount or type.
                sale.Offers = ToOffers(
                    source.Element(ViewXmlNames.OffersElement), 
                    source.Element(ViewXmlNames.PromotionsElement));
            }

            if (source.HasElement(ViewXmlNames.PromotionsElement))
            {
                sale.Promotions = ToPromotions(source.Element(ViewXmlNames.PromotionsElement));
            }

            if (source.HasElement(ViewXmlNames.CustomerElement))
            {
                var customer = source.Element(ViewXmlNames.CustomerElement);

                sale.Customer = new Customer
                {
                    Id = customer.GetRequiredAttribute<int>(ViewXmlNames.CustomerIdAttribute),
                    LoyaltyCardId = customer.GetAttribute(ViewXmlNames.CustomerLoyaltyCardId),
                    LoyaltyCardType = customer.GetAttribute(ViewXmlNames.CustomerLoyaltyCardType, 0)
                };
            }

            if (source.HasAttribute(ViewXmlNames.ViewSaleDateAttribute))
            {
                // The sale date is expected as an eight-digit year-month-day string with no
                // separators. A shorter value makes `Substring` throw
                // `ArgumentOutOfRangeException`.
                string saleDateRaw = source.GetAttribute(ViewXmlNames.ViewSaleDateAttribute);
                string year = saleDateRaw.Substring(0, 4);
                string month = saleDateRaw.Substring(4, 2);
                string day = saleDateRaw.Substring(6, 2);

                // The parts are rejoined with dashes into year-month-day order before parsing, and
                // this keeps only the date; `CreatedAt` below adds the time.
                sale.SaleDate = DateTime.Parse(string.Format("{0}-{1}-{2}", year, month, day));
            }

            sale.CreatedAt = ParseCreatedAt(source);

            if (source.HasAttribute(ViewXmlNames.ViewRemPodAttribute))
            {
                sale.OrderTakerPlatform =
                    FromNp6OrderTakerPlatform(source.GetAttribute(ViewXmlNames.ViewRemPodAttribute));
            }

            if (source.HasAttribute(ViewXmlNames.ViewOrderDayPartAttribute))
            {
                sale.DayPart = source.GetAttribute(ViewXmlNames.ViewOrderDayPartAttribute);
            }

            if (source.HasAttribute(ViewXmlNames.ViewTransactionKindAttribute))
            {
                sale.TransactionKind = FromNp6TrasactionKind(source.GetAttribute(ViewXmlNames.ViewTransactionKindAttribute));
            }

            // Only tender lines whose Kind is 1, 2, 3 or 8 become discounts. Each tender element
            // must carry a Kind element, because it is read as required here and again in the
            // filter below. If none match, `Discounts` stays null at this point.
            if (source.Elements(ViewXmlNames.ItemTenderViewElement).Any(element =>
            {
                int kind = element.GetRequiredElement<int>(ViewXmlNames.ItemTenderViewKindElement);
                return kind == 1 || kind == 2 || kind == 3 || kind == 8;
            }))
            {
                sale.Discounts = source.Elements(ViewXmlNames.ItemTenderViewElement).Where(element =>
                {
                    int kind = element.GetRequiredElement<int>(ViewXmlNames.ItemTenderViewKindElement);
                    return kind == 1 || kind == 2 || kind == 3 || kind == 8;
                }).Select(element =>
                {
                    // Kind 3 yields `DiscountType` 1; kinds 1, 2 and 8 yield 0. The tender code
                    // becomes the discount id and the tender value becomes the amount.
                    int kind = element.GetRequiredElement<int>(ViewXmlNames.ItemTenderViewKindElement);

                    return new Discount
                    {
                        DiscountId =
                            element.GetRequiredElement<int>(ViewXmlNames.ItemTenderViewCodeElement),
                        DiscountType = kind == 3 ? 1 : 0,
                        DiscountAmount = element.GetRequiredElement<decimal>(ViewXmlNames.ItemTenderViewValueElement)
                    };
                }).ToList();
            }

            if (sale.SaleItems != null)
            {
                // Each item that carries a `PromotionApplied` adds one discount, appended after
                // any tender discounts. Only level-0 items are checked, because `SaleItems` holds
                // no children.
                if (sale.SaleItems.Any(item => item.PromotionApplied != null))
                {
                    sale.Discounts = (sale.Discounts ?? new List<Discount>()).Concat(sale.SaleItems
                                 .Where(item => item.PromotionApplied != null)
                                 .Select(item =>
                                 {
                                     var discountId = item.PromotionApplied.PromotionId;
                                     var discountType = (int)DiscountType.Promotion;

                                     // When the sale's offer targets this same promotion id, the
                                     // discount is reported under the offer id instead. Its type
                                     // becomes `Reward` or `Offer` depending on the offer's
                                     // `Reward` flag; otherwise it is a `Promotion` with the
                                     // promotion id.
                                     if (sale.Offers != null && sale.Offers.PromotionId == item.PromotionApplied.PromotionId)
                                     {
                                         discountId = sale.Offers.Id;
                                         discountType = sale.Offers.Reward ? (int)DiscountType.Reward : (int)DiscountType.Offer;
                                     }

                                     return new Discount
                                     {
                                         DiscountId = (int)discountId,
                                         DiscountType = discountType,
                                         DiscountAmount = item.PromotionApplied.DiscountAmount
                                     };
                                 })
                                 ).ToList();
                }
            }

            // Merges discounts that share an id into one entry carrying the summed amount. For
            // example, ids 5 (2.00), 7 (1.00), 5 (0.50) first become 7 (1.00), 5 (2.50) and then 5
            // (2.50), 7 (1.00). Each merge moves that id to the end, so the final order follows
            // the distinct ids, not the input.
            if (sale.Discounts != null)
            {
                // The distinct-id sequence is built over the list that existed before this loop.
                // Each step replaces `sale.Discounts` with a new list and does not change that
                // source, so enumeration is not disturbed.
                sale
                    .Discounts
                    .Select(discount => discount.DiscountId)
                    .Distinct()
                    .ForEach(i =>
                    {
                        if (sale.Discounts.Any(discount => discount.DiscountId == i))
                        {
                            decimal totalAmount = sale.Discounts.Where(discount => discount.DiscountId == i).Select(discount => discount.DiscountAmount).Sum();

                            // All entries with the id receive the sum first, so whichever single
                            // entry `Take(1)` keeps below already holds the total.
                            sale.Discounts.Where(discount => discount.DiscountId == i).Each(discount => discount.DiscountAmount = totalAmount);

                            sale.Discounts =
                                sale.Discounts.Where(discount => discount.DiscountId != i)
                                    .Concat(sale.Discounts.Where(discount => discount.DiscountId == i).Take(1))
                                    .ToList();
                        }
                    });
            }

            return sale;
        }

        /// <summary>
        /// Builds one `SaleItem` from an item element. The listed elements are required;
        /// `GetElement` fields and the later `if` blocks are optional and keep their defaults when
        /// missing.
        /// </summary>
        public static SaleItem ToSaleItem(this XElement source)
        {
            var item = new SaleItem
                           {
                               ProductCode = source.GetRequiredElement<int>(ViewXmlNames.ItemViewProductCodeElement),
                               Quantity = source.GetRequiredElement<int>(ViewXmlNames.ItemViewQuantityElement),
                               Level = source.GetRequiredElement<int>(ViewXmlNames.ItemViewLevelElement),
                               LongName = source.GetRequiredElement(ViewXmlNames.ItemViewLongNameElement),
                               UnitPrice = source.GetRequiredElement<decimal>(ViewXmlNames.ItemViewUnitPriceElement),
                               TotalPrice = source.GetRequiredElement<decimal>(ViewXmlNames.ItemViewTotalPriceElement),
                               IsGrillLine = source.GetRequiredElement<bool>(ViewXmlNames.ItemViewIsGrillLine),
                               GrilledQuantity = source.GetRequiredElement<int>(ViewXmlNames.ItemViewGrilledQuantity),
                               Action =
                                   FromNp6ProductAction(
                                       source.GetRequiredElement<string>(ViewXmlNames.ItemViewProductAction)),
                               SpecialModifiers =
                                   source.GetRequiredElement<int>(ViewXmlNames.ItemViewSpecialModifiers),
                               ItemCode = source.GetElement<int>(ViewXmlNames.ItemViewItemCode),
                               SolvedChoice = source.GetElement<int>(ViewXmlNames.ItemViewSolvedChoice),
                               ComponentMinQtd =
                                   source.GetElement<int>(ViewXmlNames.ItemViewComponentMinQtd),
                               ComponentMaxQtd =
                                   source.GetElement<int>(ViewXmlNames.ItemViewComponentMaxQtd),
                               ComponentDefaultQtd =
                                   source.GetElement<int>(ViewXmlNames.ItemViewComponentDefaultQtd)
                           };

            // An `OffersItem` is attached only when the promotion element has a non-blank offer id
            // other than "-1" and also contains an actions element.
            var offerApplied = source.Element("PromotionApplied");
            if (offerApplied != null)
            {
                var offerId = offerApplied.GetAttribute(ViewXmlNames.PromotionAppliedOfferId);
                if ((!string.IsNullOrWhiteSpace(offerId)) && (offerId != "-1")
                    && (offerApplied.HasElement(ViewXmlNames.PromotionAppliedActionsElement)))
                {
                    item.OffersItem = ToOffersItem(source.Element(ViewXmlNames.PromotionAppliedElement));
                }
            }

            // `PromotionApplied` is read on its own test, so an item can have it without an
            // `OffersItem`. `ToSale` relies on it for promotion discounts.
            if (source.HasElement(ViewXmlNames.PromotionAppliedElement))
            {
                item.PromotionApplied = ToPromotionApplied(source.Element(ViewXmlNames.PromotionAppliedElement));
            }

            if (source.HasElement(ViewXmlNames.ItemViewQuantityPromoElement))
            {
                item.QuantityPromo = source.GetRequiredElement<int>(ViewXmlNames.ItemViewQuantityPromoElement);
            }

            if (source.HasElement(ViewXmlNames.ItemViewNetUnitPriceElement))
            {
                item.NetUnitPrice = source.GetRequiredElement<decimal>(ViewXmlNames.ItemViewNetUnitPriceElement);
            }

            if (source.HasElement(ViewXmlNames.ItemViewTaxUnitAmountElement))
            {
                item.TaxUnitAmount = source.GetRequiredElement<decimal>(ViewXmlNames.ItemViewTaxUnitAmountElement);
            }

            if (source.HasElement(ViewXmlNames.ItemViewProductType))
            {
                item.ProductType =
                    FromNp6ProductType(source.GetRequiredElement(ViewXmlNames.ItemViewProductType));
            }

            return item;
        }

        /// <summary>
        /// Parses every item element in order, wiring children to parents through `itemStack`, and
        /// returns only the top-level items.
        /// </summary>
        public static IList<SaleItem> ToSaleItemCollection(this IEnumerable<XElement> source)
        {
            var collection = new List<SaleItem>();
            // Holds the most recent item seen at each level. Its 30 slots allow levels 0 to 29; a
            // deeper level makes `ParseItem` throw `IndexOutOfRangeException`.
            var itemStack = new SaleItem[30];

            // `Select` is lazy and `Each` drives it one element at a time. Every item, including
            // children the `Where` drops, is parsed and attached in document order before the next
            // one is read.
            source
                .Select(item => ParseItem(item, itemStack))
                .Where(i => i.Level == 0)
                .Each(collection.Add);

            return collection;
        }

        /// <summary>
        /// Builds one `TenderItem` per tender element. Missing elements fall back to 0, 0.00 or an
        /// empty string instead of failing, unlike the required Kind read in `ToSale`.
        /// </summary>
        public static IList<TenderItem> ToTenderItemCollection(this IEnumerable<XElement> source)
        {
            return source
                .Select(el =>
                        new TenderItem
                            {
                                TenderId = el.GetElement(ViewXmlNames.ItemTenderViewCodeElement, 0),
                                Amount = el.GetElement(ViewXmlNames.ItemTenderViewValueElement, 0.00M),
                                Description = el.GetElement(ViewXmlNames.ItemTenderViewDescriptionElement, string.Empty),
                                TenderFiscalIndex =
                                    el.GetElement(ViewXmlNames.ItemTenderViewFiscalIndexElement, 0),
                                CashlessTransaction =
                                    el.GetElement(ViewXmlNames.ItemTenderViewCashlessTransactionElement, string.Empty)
                            })
                .ToList();
        }

        /// <summary>
        /// Flattens every Info child of all custom-info elements into one `CustomData`, using the
        /// name attribute as key and the value attribute as value. Entries are assigned in document
        /// order, so a later Info with the same name is written after the earlier one.
        /// </summary>
        public static CustomData ToCustomData(this IEnumerable<XElement> source)
        {
            var data = new CustomData();

            foreach (var info in source.SelectMany(customInfo => customInfo.Elements(ViewXmlNames.CustomInfoInfoElement)))
            {
                data[info.GetAttribute(ViewXmlNames.CustomInfoNameAttribute)]
                    = info.GetAttribute(ViewXmlNames.CustomInfoValueAttribute);
            }

            return data;
        }

        /// <summary>
        /// Keeps the whole element as its XML text in `Value`, along with the order key and
        /// creation time. `OrderKey` is required, while `CreatedAt` is `default(DateTime)` when the
        /// date or time is missing.
        /// </summary>
        public static View ToView(this XElement source)
        {
            return new View
            {
                OrderKey = source.GetRequiredAttribute(ViewXmlNames.ViewOrderKeyAttribute),
                CreatedAt = ParseCreatedAt(source),
                Value = source.ToString()
            };
        }

        /// <summary>
        /// Reads the offer attributes, using -1 as the fallback for both ids and false for the
        /// flags. It then enriches the offer from the matching promotion, if one is given.
        /// </summary>
        public static Offers ToOffers(this XElement source, XElement promotionsElement = null)
        {
            Offers offers = new Offers
            {
                Id = source.GetAttribute(ViewXmlNames.OffersOfferId, -1),
                Override = source.GetAttribute(ViewXmlNames.OffersOverride, false),
                Applied = source.GetAttribute(ViewXmlNames.OffersApplied, false),
                PromotionId = source.GetAttribute(ViewXmlNames.OffersPromotionId, -1L),
                Reward = source.GetAttribute(ViewXmlNames.OffersReward, false)
            };

            if (promotionsElement == null)
            {
                return offers;
            }

            // Matches the promotion whose "id" attribute equals `PromotionId`, formatted
            // invariantly. Every child of the promotions element must have an "id" attribute, or
            // reading `.Value` throws `NullReferenceException`. When `PromotionId` is the -1
            // fallback, a match happens only if some promotion uses the id "-1".
            var offersPromotion = promotionsElement.Elements().FirstOrDefault(i => i.Attribute("id").Value == offers.PromotionId.ToString(CultureInfo.InvariantCulture));
            if (offersPromotion == null)
            {
                return offers;
            }

            // A matched promotion must carry a discount amount, while its discount type defaults
            // to an empty string.
            offers.DiscountAmount = offersPromotion.GetRequiredAttribute<decimal>(ViewXmlNames.PromotionDiscountAmount);
            offers.DiscountType = offersPromotion.GetAttribute(ViewXmlNames.PromotionDiscountType, string.Empty);

            return offers;
        }

        /// <summary>
        /// Discount amount, original price and discount type are required, but `Reward` falls back
        /// to false. `ToSaleItem` calls this only after checking the offer id and actions element.
        /// </summary>
        public static OffersItem ToOffersItem(this XElement source)
        {
            return new OffersItem
            {
                DiscountAmount = source.GetRequiredAttribute<decimal>(ViewXmlNames.PromotionAppliedDiscountAmount),
                BeforeOfferPrice = source.GetRequiredAttribute<decimal>(ViewXmlNames.PromotionAppliedOriginalPrice),
                DiscountType = source.GetRequiredAttribute(ViewXmlNames.PromotionAppliedDiscountType, true),
                Reward = source.GetAttribute(ViewXmlNames.PromotionAppliedReward, false)
            };
        }

        /// <summary>
        /// Maps each promotion child to a `Promotion`; only the id is required. `Exclusive` and
        /// `IsSaleDiscount` are true only for the exact text "1"; a missing attribute counts as
        /// "0", and any other text is false.
        /// </summary>
        public static IList<Promotion> ToPromotions(this XElement source)
        {
            return source
                    .Elements(ViewXmlNames.PromotionElement)
                    .Select(el =>
                            new Promotion
                            {
                                Id = el.GetRequiredAttribute<long>(ViewXmlNames.PromotionIdAttribute),
                                PromotionName = el.GetAttribute<string>(ViewXmlNames.PromotionNameAttribute),
                                DiscountAmount = el.GetAttribute(ViewXmlNames.PromotionDiscountAmount, default(decimal)),
                                DiscountLimit = el.GetAttribute<string>(ViewXmlNames.PromotionDiscountLimit),
                                DiscountType = el.GetAttribute<string>(ViewXmlNames.PromotionDiscountType),
                                Exclusive = el.GetAttribute<string>(ViewXmlNames.PromotionExclusiveAttribute, "0") == "1",
                                IsSaleDiscount = el.GetAttribute<string>(ViewXmlNames.PromotionIsSaleDiscount, "0") == "1"
                            })
                    .ToList();
        }

        /// <summary>
        /// Only the promotion id is required. Each other attribute is set only when present, so
        /// missing ones keep the `PromotionApplied` defaults instead of the fallback values passed
        /// to `GetAttribute`.
        /// </summary>
        public static PromotionApplied ToPromotionApplied(this XElement source)
        {
            var promo = new PromotionApplied
            {
                PromotionId = source.GetRequiredAttribute<int>(ViewXmlNames.PromotionAppliedPromotionIdAttribute)
            };

            if (source.HasAttribute(ViewXmlNames.ItemViewPromotionCounterAttribute))
            {
                promo.PromotionCounter = source.GetAttribute(ViewXmlNames.ItemViewPromotionCounterAttribute, 0);
            }

            if (source.HasAttribute(ViewXmlNames.ItemViewPromotionEligibleAttribute))
            {
                promo.Eligible = source.GetAttribute(ViewXmlNames.ItemViewPromotionEligibleAttribute, false);
            }

            if (source.HasAttribute(ViewXmlNames.PromotionAppliedOriginalPrice))
            {
                promo.OriginalPrice = source.GetAttribute(ViewXmlNames.PromotionAppliedOriginalPrice, default(decimal));
            }

            if (source.HasAttribute(ViewXmlNames.PromotionDiscountAmount))
            {
                promo.DiscountAmount =
                    source.GetAttribute(ViewXmlNames.PromotionDiscountAmount, default(decimal));
            }

            if (source.HasAttribute(ViewXmlNames.PromotionDiscountType))
            {
                promo.DiscountType =
                    source.GetAttribute<string>(ViewXmlNames.PromotionDiscountType);
            }

            if (source.HasAttribute(ViewXmlNames.PromotionAppliedOriginalItemPromoQty))
            {
                promo.OriginalPromoQuantity =
                    source.GetAttribute(ViewXmlNames.PromotionAppliedOriginalItemPromoQty, 0);
            }

            if (source.HasAttribute(ViewXmlNames.PromotionAppliedOriginalProductCode))
            {
                promo.OriginalCode =
                    source.GetAttribute<string>(ViewXmlNames.PromotionAppliedOriginalProductCode);
            }

            if (source.HasAttribute(ViewXmlNames.PromotionAppliedHasPromoCode))
            {
                promo.PromoChoice =
                    source.GetAttribute(ViewXmlNames.PromotionAppliedHasPromoCode, false);
            }

            if (source.HasAttribute(ViewXmlNames.PromotionAppliedDiscountLimit))
            {
                promo.DiscountLimit =
                    source.GetAttribute(ViewXmlNames.PromotionAppliedDiscountLimit, default(decimal));
            }

            return promo;
        }

        /// <summary>
        /// `int.Parse` throws `FormatException` on non-numeric text. Any number outside the listed
        /// codes, such as 2, maps to `Saved`, the same as 0.
        /// </summary>
        internal static SaleStatus FromNp6SaleStatus(string status)
        {
            switch (int.Parse(status))
            {
                case 0:
                    return SaleStatus.Saved;
                case 1:
                    return SaleStatus.Finished;
                case 4:
                    return SaleStatus.Canceled;
                case 64:
                    return SaleStatus.RIC;
                case 128:
                    return SaleStatus.CCO;
                case 2048:
                    return SaleStatus.Transferred;
                default:
                    return SaleStatus.Saved;
            }
        }

        /// <summary>
        /// Codes 0 and 1 map to `Pos` and `KioskPos`; every other number maps to `Web`.
        /// </summary>
        internal static SaleType FromNp6SaleType(string status)
        {
            switch (int.Parse(status))
            {
                case 0:
                    return SaleType.Pos;
                case 1:
                    return SaleType.KioskPos;
                default:
                    return SaleType.Web;
            }
        }

        /// <summary>
        /// Only codes 8 and 9 are treated specially; any other number, including 0, maps to `Pos`.
        /// </summary>
        internal static OrderTakerPlatform FromNp6OrderTakerPlatform(string remPod)
        {
            switch (int.Parse(remPod))
            {
                case 8:
                    return OrderTakerPlatform.Kiosk;
                case 9:
                    return OrderTakerPlatform.MobilePos;
                default:
                    return OrderTakerPlatform.Pos;
            }
        }

        /// <summary>
        /// Code 0 maps to `Default` and 5 to `CancelFinishedSale`; everything else maps to
        /// `Unknown`.
        /// </summary>
        internal static TransactionKind FromNp6TrasactionKind(string transaction)
        {
            switch (int.Parse(transaction))
            {
                case 0:
                    return TransactionKind.Default;
                case 5:
                    return TransactionKind.CancelFinishedSale;
                default:
                    return TransactionKind.Unknown;
            }
        }

        /// <summary>
        /// Codes 0 to 10 map one-to-one onto the listed members. Any other number maps to `None`,
        /// which differs from `NoneType` returned for 0.
        /// </summary>
        internal static ProductType FromNp6ProductType(string productType)
        {
            switch (int.Parse(productType))
            {
                case 0:
                    return ProductType.NoneType;
                case 1:
                    return ProductType.Main;
                case 2:
                    return ProductType.Complement;
                case 3:
                    return ProductType.Advertisement;
                case 4:
                    return ProductType.EmptizePlayer;
                case 5:
                    return ProductType.Container;
                case 6:
                    return ProductType.Association;
                case 7:
                    return ProductType.SpecialComplement;

                case 8:
                    return ProductType.MainWithChoices;
                case 9:
                    return ProductType.Combo;
                case 10:
                    return ProductType.ProductAssociation;
                default:
                    return ProductType.None;
            }
        }

        /// <summary>
        /// Unrecognised codes become -1 cast to `ProductAction`, not one of the four listed
        /// members.
        /// </summary>
        internal static ProductAction FromNp6ProductAction(string productAction)
        {
            switch (int.Parse(productAction))
            {
                case 0:
                    return ProductAction.Normal;
                case 1:
                    return ProductAction.Cancel;
                case 2:
                    return ProductAction.Void;
                case 3:
                    return ProductAction.PendingValue;
                default:
                    return (ProductAction)(-1);
            }
        }

        /// <summary>
        /// Records the item as the latest at its level and appends it to the children of the latest
        /// item one level up. This requires items to come in pre-order, with each parent before its
        /// children. A level-1 item seen before any level-0 item finds a null slot and throws
        /// `NullReferenceException`.
        /// </summary>
        internal static SaleItem ParseItem(XElement item, SaleItem[] itemStack)
        {
            var i = item.ToSaleItem();
            itemStack[i.Level] = i;

            if (i.Level > 0)
            {
                itemStack[i.Level - 1].Children.Add(i);
            }

            return i;
        }

        /// <summary>
        /// Combines the sale date and time into one timestamp, and returns `default(DateTime)` when
        /// either attribute is missing.
        /// </summary>
        private static DateTime ParseCreatedAt(XElement source)
        {
            if (!source.HasAttribute(ViewXmlNames.ViewSaleTimeAttribute)
                || !source.HasAttribute(ViewXmlNames.ViewSaleDateAttribute))
            {
                return default(DateTime);
            }

            string saleDateRaw = source.GetAttribute(ViewXmlNames.ViewSaleDateAttribute);
            string year = saleDateRaw.Substring(0, 4);
            string month = saleDateRaw.Substring(4, 2);
            string day = saleDateRaw.Substring(6, 2);

            // The time is read as six digits: hours, minutes, seconds. For example, "093005"
            // becomes 09:30:05, joined after the date as "yyyy-MM-dd HH:mm:ss".
            string timeRaw = source.GetAttribute(ViewXmlNames.ViewSaleTimeAttribute);
            string hour = timeRaw.Substring(0, 2);
            string minute = timeRaw.Substring(2, 2);
            string second = timeRaw.Substring(4, 2);

            return DateTime.Parse("{0}-{1}-{2} {3}:{4}:{5}".Fmt(year, month, day, hour, minute, second));
        }
    }
}
