/*
 * Models a deal group of an order, which is a promotion, an offer or a barcode promotion, built
 * from an XML group element. ConsolidateGroups merges groups with the same name, unit price and
 * index sets into one group with summed quantity and price. It must run before
 * DistributeItemsToGroups moves order items into each group's OrderItems by member index.
 * UpdateGrillQuantity then copies grill quantities from an order XML element into the items those
 * groups hold.
 */
using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities.Flash;
using SYROTO.NewPOS.Entities.OfferPromotionActiveMode;
using SYROTO.NewPOS.Infrastructure;
using SYROTO.NewPOS.Infrastructure.POSConfig;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Entities.Orders
{
    public class DealGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ObservableCollection<int> ShowPriceIndexes { get; set; }
        public ObservableCollection<int> FreeProductIndexes { get; set; }
        public decimal GroupPrice { get; set; }
        public string CartImage { get; set; }
        public int Quantity { get; set; }

        public int OfferId { get; set; }
        public string OfferName { get; set; }
        public string DefaultLanguageOfferName { get; set; }
        public int PromotionId { get; set; }
        public string PromotionName { get; set; }
        public int PromotionCounter { get; set; }
        public Constants.OffersPromotionsType Type { get; set; }
        public bool Applied { get; set; }

        public ObservableCollection<int> MemberIndexes { get; set; }
        public ObservableCollection<OrderItem> OrderItems { get; set; }
        public bool CanIncrease { get; set; }
        public bool Selected { get; set; }

        /// <summary>
        /// Shallow copy: the index collections and OrderItems are the same instances as in g.
        /// Selected is reset to false, and OfferId, OfferName, DefaultLanguageOfferName,
        /// PromotionName and Applied keep their defaults.
        /// </summary>
        public DealGroup(DealGroup g)
        {
            Id = g.Id;
            Name = g.Name;
            MemberIndexes = g.MemberIndexes;
            ShowPriceIndexes = g.ShowPriceIndexes;
            FreeProductIndexes = g.FreeProductIndexes;
            CanIncrease = g.CanIncrease;
            GroupPrice = g.GroupPrice;
            CartImage = g.CartImage;
            Selected = false;
            OrderItems = g.OrderItems;
            Quantity = g.Quantity;
            Type = g.Type;
            PromotionId = g.PromotionId;
            PromotionCounter = g.PromotionCounter;
        }

        /// <summary>
        /// Picks the kind by which attribute is present, checked in the order groupId, offerId,
        /// promotionName; with none of them, Type keeps its default. memberIndexes and
        /// currentSelected are read for every kind, so a missing one throws.
        /// </summary>
        public DealGroup(XElement group)
        {
            if (group.Attribute("groupId") != null)
            {
                // Is Promotion
                Type = Constants.OffersPromotionsType.Promotion;

                int tempId;
                // An unparsable groupId leaves Id at 0 instead of throwing.
                int.TryParse(group.Attribute("groupId").Value, out tempId);
                Id = tempId;
                Name = FormatHelper.TranslateSymbols(group.Attribute("name").Value);
                var counterAttr = group.Attribute("promotionCounter");
                if (counterAttr != null)
                {
                    PromotionCounter = XmlHelper.ParseValue<int>(counterAttr, int.TryParse);
                }
                ShowPriceIndexes = ParseIndexesFrom(group.Attribute("showPriceIndexes").Value);
                FreeProductIndexes = ParseIndexesFrom(group.Attribute("freeProductIndexes").Value);
                bool tempBool;
                bool.TryParse(group.Attribute("canIncrease").Value, out tempBool);
                CanIncrease = tempBool;
                // Parses with '.' as the decimal separator whatever the current culture, so "4.50"
                // gives 4.50.
                GroupPrice = decimal.Parse(group.Attribute("groupPrice").Value, new NumberFormatInfo { NumberDecimalSeparator = "." });
                CartImage = group.Attribute("cartImage") != null ? group.Attribute("cartImage").Value : string.Empty;
                // Only promotions start at quantity 1; offer and barcode groups keep 0.
                Quantity = 1;
            }
            else if (group.Attribute("offerId") != null)
            {
                // Is Offer
                Type = Constants.OffersPromotionsType.Offer;

                // Unlike the promotion branch, these parses throw on a missing or malformed value.
                OfferId = int.Parse(group.Attribute("offerId").Value);
                OfferName = FormatHelper.TranslateSymbols(group.Attribute("offerName").Value);
                // Falls back to OfferName when no default-language name is given.
                DefaultLanguageOfferName = FormatHelper.TranslateSymbols(group.Attribute("defaultLanguageOfferName") != null ? group.Attribute("defaultLanguageOfferName").Value : OfferName);
                Applied = bool.Parse(group.Attribute("applied").Value);
                PromotionCounter = int.Parse(group.Attribute("promotionCounter").Value);

                CanIncrease = false;
            }
            else if (group.Attribute("promotionName") != null)
            {
                // Is BarcodePromotion
                Type = Constants.OffersPromotionsType.BarcodePromotion;

                PromotionName = FormatHelper.TranslateSymbols(group.Attribute("promotionName").Value);
                PromotionCounter = int.Parse(group.Attribute("counter").Value);

                CanIncrease = false;
            }

            XAttribute promoIDAttr = group.Attribute("promotionId");
            PromotionId = XmlHelper.ParseValue<int>(promoIDAttr, int.TryParse);
            MemberIndexes = ParseIndexesFrom(group.Attribute("memberIndexes").Value);
            Selected = bool.Parse(group.Attribute("currentSelected").Value);
        }

        /// <summary>
        /// Shared comparer that treats two groups as equal when they could be consolidated.
        /// </summary>
        private static IEqualityComparer<DealGroup> _consolidationComparer = new DealGroupConsolidationComparer();

        private class DealGroupConsolidationComparer : IEqualityComparer<DealGroup>
        {

            public bool Equals(DealGroup x, DealGroup y)
            {
                return x.CanConsolidateWith(y);
            }

            /// <summary>
            /// Built from the same fields that CanConsolidateWith compares, with the index lists
            /// sorted first. Groups it treats as equal therefore get the same hash whatever the
            /// order of their indexes. Unit price is GroupPrice / Quantity, so a group with price 9
            /// and quantity 3 hashes like one with price 3 and quantity 1.
            /// </summary>
            public int GetHashCode(DealGroup obj)
            {
                int hash = 17;
                hash *= 29 + obj.Name.GetHashCode();
                hash *= 29 + (obj.GroupPrice / obj.Quantity).GetHashCode();
                foreach (var i in obj.MemberIndexes.OrderBy(i => i))
                {
                    hash *= 29 + i.GetHashCode();
                }
                foreach (var i in obj.ShowPriceIndexes.OrderBy(i => i))
                {
                    hash *= 29 + i.GetHashCode();
                }

                foreach (var i in obj.FreeProductIndexes.OrderBy(i => i))
                {
                    hash *= 29 + i.GetHashCode();
                }
                return hash;
            }
        }

        /// <summary>
        /// GroupBy buckets matching groups in order of first appearance, and Aggregate folds each
        /// bucket with Consolidate. For example, three matching groups of price 2 and quantity 1
        /// become one group of price 6 and quantity 3. The query is deferred, so an exception from
        /// Consolidate surfaces only when the result is enumerated.
        /// </summary>
        public static IEnumerable<DealGroup> ConsolidateGroups(IEnumerable<DealGroup> groups)
        {
            return groups.GroupBy(g => g, _consolidationComparer)
                         .Select(g => g.Aggregate(Consolidate));
        }

        /// <summary>
        /// Groups match when their names and per-unit prices are equal and their member, show-price
        /// and free-product index lists hold the same values with the same counts, in any order.
        /// </summary>
        private bool CanConsolidateWith(DealGroup g)
        {
            var canConsolidate = false;
            if (Name == g.Name && GroupPrice / Quantity == g.GroupPrice / g.Quantity)
            {
                if (MemberIndexes.OrderBy(i => i).SequenceEqual(g.MemberIndexes.OrderBy(i => i)))
                {
                    if (ShowPriceIndexes.OrderBy(i => i).SequenceEqual(g.ShowPriceIndexes.OrderBy(i => i)))
                    {
                        if (FreeProductIndexes.OrderBy(i => i).SequenceEqual(g.FreeProductIndexes.OrderBy(i => i)))
                        {
                            canConsolidate = true;
                        }
                    }
                }
            }
            return canConsolidate;
        }

        /// <summary>
        /// Uses the consolidation rule to decide whether this group matches g.
        /// </summary>
        public bool MatchesPreviousGroupForCartAnimation(DealGroup g)
        {
            return CanConsolidateWith(g);
        }

        /// <summary>
        /// Starts from a copy of g1, so the result shares g1's index collections and has Selected
        /// false, then adds g2's quantity and price.
        /// </summary>
        private static DealGroup Consolidate(DealGroup g1, DealGroup g2)
        {
            // The merge only sums quantity and price, so it refuses groups that already hold order
            // items.
            if ((g1.OrderItems != null && g1.OrderItems.Any()) || (g2.OrderItems != null && g2.OrderItems.Any()))
            {
                throw new ArgumentException("Groups must be consolidated before order items are distributed.");
            }

            var result = new DealGroup(g1);
            result.Quantity += g2.Quantity;
            result.GroupPrice += g2.GroupPrice;

            return result;
        }

        /// <summary>
        /// Splits a pipe-separated list and skips empty entries, so "3|5||7" gives 3, 5, 7. Null or
        /// empty input gives an empty collection, and a non-integer entry throws FormatException.
        /// </summary>
        private static ObservableCollection<int> ParseIndexesFrom(string s)
        {
            ObservableCollection<int> result;
            if (!string.IsNullOrEmpty(s))
            {
                result = s.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                          .Select(int.Parse)
                          .ToObservable();
            }
            else
            {
                result = new ObservableCollection<int>();
            }

            return result;
        }

        /// <summary>
        /// For each group, replaces OrderItems with the items whose Index is in MemberIndexes and
        /// removes those items from items. The caller's collection ends up holding only unassigned
        /// items, and an index claimed by two groups fails on the second group.
        /// </summary>
        public static void DistributeItemsToGroups(ObservableCollection<OrderItem> items, ObservableCollection<DealGroup> dealGroups)
        {
            try
            {
                foreach (DealGroup dg in dealGroups)
                {
                    dg.OrderItems = new ObservableCollection<OrderItem>();
                    foreach (int index in dg.MemberIndexes)
                    {
                        var orderItem = items.FirstOrDefault(i => i.Index == index);
                        if (orderItem == null)
                        {
                            // Any failure is caught and logged below, so the method returns
                            // normally. Earlier groups keep their items, the failing group keeps a
                            // partial list, and later groups keep their previous OrderItems.
                            throw new Exception("Deal Group refers to non-existent item index.");
                        }
                        dg.OrderItems.Add(orderItem);
                        items.Remove(orderItem);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Unable to distribute order items to promotion groups: {0}", e.ToString(), LogEventID.EventID.DealGroupDistributionError);
            }
        }

        /// <summary>
        /// Only this group's Type is checked. Offers compare offer name and ID, barcode promotions
        /// compare promotion name, and both also compare promotion ID, counter and member indexes
        /// in any order. Promotion groups are never equal, even to themselves.
        /// </summary>
        public bool IsEqual(DealGroup group)
        {
            var result = false;
            if (this.Type == Constants.OffersPromotionsType.Offer && this.OfferName == group.OfferName &&
               this.OfferId == group.OfferId && this.PromotionId == group.PromotionId && this.PromotionCounter == group.PromotionCounter &&
               this.MemberIndexes.OrderBy(i => i).SequenceEqual(group.MemberIndexes.OrderBy(i => i)))
                result = true;
            else if (this.Type == Constants.OffersPromotionsType.BarcodePromotion && this.PromotionName == group.PromotionName &&
                     this.PromotionId == group.PromotionId && this.PromotionCounter == group.PromotionCounter &&
                     this.MemberIndexes.OrderBy(i => i).SequenceEqual(group.MemberIndexes.OrderBy(i => i)))
                result = true;
            return result;
        }

        /// <summary>
        /// For every grill of every product in each group's OrderItems, finds the XML Item by
        /// index, its Product by sell sequence and its Grill by code, then copies npQty into the
        /// grill's Quantity. A missing element at any level leaves that grill unchanged. OrderItems
        /// must already be set, as DistributeItemsToGroups does.
        /// </summary>
        public static void UpdateGrillQuantity(IEnumerable<DealGroup> dealGroups, XContainer orderElement)
        {
            XElement item;
            XElement product;
            XElement grill;
            foreach (DealGroup dealGroup in dealGroups)
            {
                foreach (OrderItem orderItem in dealGroup.OrderItems)
                {
                    foreach (OrderItemProduct orderItemProduct in orderItem.Products)
                    {
                        foreach (OrderProductGrill orderProductGrill in orderItemProduct.Grills)
                        {
                            item = orderElement.Elements("Item").FirstOrDefault(i => (int)i.Attribute("index") == orderItem.Index);
                            if (item != null)
                            {
                                product = item.Elements("Product").FirstOrDefault(p => (string)p.Attribute(OrderItemProduct.Attributes.SellSequence) == orderItemProduct.SellSequence);
                                if (product != null)
                                {
                                    grill = product.Elements("Grill").FirstOrDefault(g => (int)g.Attribute("code") == orderProductGrill.Code);
                                    if (grill != null)
                                    {
                                        orderProductGrill.Quantity = (int)grill.Attribute("npQty");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
