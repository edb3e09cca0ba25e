/*
 * Builds the receipt's item tree from a flat, ordered list of item XML elements. Each element is
 * first parsed into an OrderItem carrying a nesting level, then every level-0 item is rebuilt with
 * its children, which CombineItems collects recursively from the elements that follow it, and
 * zero-quantity roots are dropped. When promotions are supplied, each promotion wraps its matching
 * items into a promotion OrderItem, the first promotion may absorb the others, and unpromoted
 * items are appended. Every reduce also resets the static OrderService.IsDisplayNumber flag, which
 * is shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using System.Xml.XPath;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce
{
    public class OrderItemReduce : Reducer<IEnumerable<OrderItem>>
    {
        /// <summary>
        /// True when any promotion is exclusive; handed to every OrderItem built here.
        /// </summary>
        private bool _containsExclusivePromo;
        private IEnumerable<Promotion> _promotions;
        private int _donationProductCode;
        private IEnumerable<ViewOffer> _viewOffers;

        public OrderItemReduce(IMapper mapper, IEnumerable<Promotion> promotions, int donationProductCode,
            IEnumerable<ViewOffer> viewOffers)
        {
            // promotions must not be null, since Any is called on it here before any null check.
            _containsExclusivePromo = promotions.Any(c => c.Exclusive);
            _promotions = promotions;
            _donationProductCode = donationProductCode;
            _viewOffers = viewOffers;
            Reduce(mapper);
        }

        protected override IEnumerable<OrderItem> Reduce(IEnumerable<XElement> elements)
        {
            OrderService.IsDisplayNumber = false;
            // TotalPrice takes totalPriceAfterSetPrice unless it is zero: after-set 0 and
            // totalPrice 3.50 give 3.50, after-set 2.00 gives 2.00. ToList fixes the flat order so
            // IndexOf positions stay stable.
            var items = elements
                .Select((e, i) => new
                {
                    FamilyGroup = (FamilyGroupEnum)e.GetElement("familyGroup", 0),
                    QuantityPromo = e.GetElement("quantityPromo", 0),
                    Quantity = e.GetElement("quantity", 0),
                    LongName = e.GetElement("longName", (string)null),
                    TotalPrice = (e.GetElement("totalPriceAfterSetPrice", 0M) == 0) ? e.GetElement("totalPrice", 0M) : e.GetElement("totalPriceAfterSetPrice", 0M),
                    BpTotalPrice = e.GetElement("BPTotalPrice", 0M),
                    ReferencePrice = e.GetElement("referencePrice", 0M),
                    Level = e.GetElement("level", 0),
                    ProductType = (ProductType)e.GetElement("productType", 0),
                    ProductAction = (ProductAction)e.GetElement("prodAction", 0),
                    ProductCode = e.GetElement("productCode", 0),
                    ItemType = OrderService.ResolveItemType(e.GetElement("prodAction", 0), e.GetElement("quantity", 0), e.GetElement<bool>("isGrillLine", false), e.GetElement("specialModifiers", 0), e.GetElement("componentDefaultQtd", 0), e.GetElement("componentMaxQtd", 0), e.GetElement("productType", 0), e.Element("PromotionApplied")?.GetAttribute("promotionId", (string)null), e.GetElement<bool>("isUpcharge", false), e.GetElement<bool>("displayNumbersInsteadofModifiers", false)),
                    IsUpcharge = e.GetElement<bool>("isUpcharge", false),
                    PromotionId = e.Element("PromotionApplied")?.GetAttribute("promotionId", 0) ?? 0,
                    PromotionCounter = e.Element("PromotionApplied")?.GetAttribute("promotionCounter", 0) ?? 0,
                    IsGrillLine = e.GetElement<bool>("isGrillLine", false),
                    GrillReason = (GrillReason)e.GetElement("grillReason", 0),
                    ForceCompDisplay = e.GetElement("ForceCompDisplay", (string)null),
                    Index = i,
                    SellSequence = e.GetElement("sellSequence", (string)null),
                    QuantityToShow = e.GetElement("grilledQuantity", 0),
                    DefaultQtd = e.GetElement("componentDefaultQtd", 0)
                }).Select(o => new OrderItem(
                             o.FamilyGroup,
                             o.QuantityPromo,
                             o.Quantity,
                             o.LongName,
                             o.TotalPrice,
                             o.ReferencePrice,
                             o.Level,
                             o.ProductAction,
                             o.ProductType,
                             o.ProductCode,
                             o.ItemType,
                             o.QuantityToShow,
                             o.DefaultQtd,
                             _donationProductCode,
                             o.IsUpcharge,
                             o.PromotionId,
                             o.PromotionCounter,
                             _containsExclusivePromo,
                             o.IsGrillLine,
                             o.GrillReason,
                             null,
                             o.BpTotalPrice,
                             o.ForceCompDisplay,
                             o.SellSequence,
                             false
                        ))
                .ToList();

            // Deferred query: each enumeration (every Any or Where below) builds fresh root
            // OrderItems. The quantity filter runs after nesting, so a zero-quantity root is
            // dropped together with its children.
            var orderItems = items
                .Where(c => c.Level == 0)
                .Select(c =>
                    new OrderItem(
                        c,
                        CombineItems(items.IndexOf(c), c.Level, items),
                        _donationProductCode,
                        _containsExclusivePromo))
                .Where(c => c.Quantity != 0);

            // With no promotions the plain item tree is returned.
            if (_promotions != null && _promotions.Any())
            {
                // A promotion wraps only the items whose PromotionId and PromotionCounter both
                // match it; when none match, it is given the whole item list.
                var pOrder = _promotions.Select(promotion =>
                {
                    if (orderItems.Any(i => i.PromotionId == promotion.Id && i.PromotionCounter == promotion.Counter))
                        return promotion.CreateOrderItem(orderItems.Where(i => i.PromotionId == promotion.Id && i.PromotionCounter == promotion.Counter));
                    else
                        return promotion.CreateOrderItem(orderItems);
                });
                var promotionItems = new List<OrderItem>();
                // When the first view offer belongs to the first promotion and there are at least
                // two promotions, a first promotion with a positive DiscountAmount yields a single
                // item wrapping the other promotions' items; otherwise every promotion item is
                // kept side by side.
                if (_viewOffers.Any() && _promotions.Count() > 1)
                {
                    if (_viewOffers.ElementAt(0).PromotionId == _promotions.ElementAt(0).Id)
                    {
                        if (_promotions.ElementAt(0).DiscountAmount > 0)
                        {
                            promotionItems.Add(_promotions.ElementAt(0).CreateOrderItem(pOrder.Skip(1)));
                        }
                        else
                        {
                            promotionItems.AddRange(pOrder);
                        }
                    }
                    else
                    {
                        promotionItems.AddRange(pOrder);
                    }
                }
                else
                {
                    promotionItems.AddRange(pOrder);
                }

                // Unpromoted items are appended only when some item carries a promotion; if none
                // does, every item already sits inside the fallback promotion items, so nothing is
                // appended.
                if (orderItems.Any(i => i.PromotionId != 0))
                {                    
                   promotionItems = promotionItems.Concat(orderItems.Where(c => c.PromotionId == 0)).ToList();
                }
                return promotionItems;
            }

            return orderItems;
        }

        /// <summary>
        /// Walks the items after currentIndex: a lower level than subLevel ends the parent's block,
        /// deeper levels are skipped because the recursive call collects them, and each direct
        /// child is yielded with its own children. Levels 0,1,2,1,0 give the first root the
        /// children at positions 1 (holding 2) and 3, stopping at 4. The iterator is lazy.
        /// </summary>
        private IEnumerable<OrderItem> CombineItems(int currentIndex, int currentLevel, List<OrderItem> items)
        {
            var orderItems = items.Skip(currentIndex + 1);

            int subLevel = currentLevel + 1;

            foreach (var item in orderItems)
            {
                if (item.Level < subLevel)
                    break;
                if (item.Level != subLevel)
                    continue;

                yield return new OrderItem(item, CombineItems(items.IndexOf(item), item.Level, items), _donationProductCode, _containsExclusivePromo);
            }
        }           
    }
}
