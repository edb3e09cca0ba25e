/*
 * Holds one shared instance of each receipt line-item kind, each a nested subclass of
 * OrderItemType. The subclasses differ in ProductionAction, SpecialModifier, whether they count as
 * grill modifiers, the quantity prefix printed before the item, how the line total is computed
 * from an OrderItem, and whether the amount is shown. OrderService.ResolveItemType picks one of
 * these instances. It reads the public fields of this class by reflection and matches on
 * SpecialModifier, ProductionAction and IsGrill, so the values set here decide which kind an item
 * becomes.
 */
using System;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class OrderItemTypes
    {
        /// <summary>
        /// OrderService reads every public static field here by reflection and casts it to
        /// OrderItemType, so a new field here joins item-type resolution, and a public field of
        /// another type would fail that cast.
        /// </summary>
        public static readonly OrderItemType Default = new DefaultItemType();
        public static readonly OrderItemType Promotion = new PromotionItemType();
        public static readonly OrderItemType ExtraGrill = new ExtraGrillItemType();
        public static readonly OrderItemType AddedGrill = new AddedGrillItemType();
        public static readonly OrderItemType NoGrill = new NoGrillItemType();
        public static readonly OrderItemType Common = new CommonItemType();
        public static readonly OrderItemType OnlyLightGrill = new OnlyLightGrillItemType();
        public static readonly OrderItemType OnlyGrill = new OnlyGrillItemType();
        public static readonly OrderItemType LightGrill = new LightGrillItemType();
        public static readonly OrderItemType EmptyDescriptionGrill = new EmptyDescriptionGrillItemType();
        public static readonly OrderItemType Offer = new OfferItemType();
        public static readonly OrderItemType UpCharge = new UpChargeItem();
        public static readonly OrderItemType DisplayNumbersInsteadOfModifiers = new DisplayNumbersInsteadOfModifiersItemType();

        public OrderItemTypes()
        {
        }

        public class DefaultItemType : OrderItemType
        {
            public override int ProductionAction => -1;

            public override int SpecialModifier => -1;

            /// <summary>
            /// With any upcharge detail, the details are priced per non-promo unit; for example,
            /// total 10, reference 4, details 1 and 2, quantity 3 and promo quantity 1 give 10 +
            /// 3×2 − 4 = 12. Without one, the same item gives 10 + 3 − 4 = 9, and with no details
            /// it gives 10 − 4 = 6.
            /// </summary>
            public override decimal GetTotalPrice(OrderItem item)
            {
                if (item.Details.Any(c => c.IsUpcharge))
                {
                    return item._totalPrice + item.Details.Select(c => c.ReferencePrice * (item.Quantity - item.QuantityPromo)).Sum() - item.ReferencePrice;
                }

                return item._totalPrice + item.Details.Select(c => c.ReferencePrice).Sum() - item.ReferencePrice;
            }
        }

        public class ExtraGrillItemType : OrderItemType
        {
            public override int ProductionAction => 0;

            public override int SpecialModifier => -1;
            public override bool IsGrill => true;
            /// <summary>
            /// A quantity of 1, 0 or less prints as "XTRA ", while 3 prints as "XTRA 3 ".
            /// </summary>
            public override string GetQuantityDescription(int quantity)
            {
                return (quantity <= 1)
                   ? "XTRA "
                   : "XTRA " + quantity + " ";
            }
        }

        public class AddedGrillItemType : OrderItemType
        {
            public override int ProductionAction => 1;

            public override int SpecialModifier => -1;
            public override bool IsGrill => true;
            /// <summary>
            /// Follows the same rule as the extra type: a quantity of at most 1 gives "ADD ", and 2
            /// gives "ADD 2 ".
            /// </summary>
            public override string GetQuantityDescription(int quantity)
            {
                return (quantity <= 1)
                    ? "ADD "
                    : "ADD " + quantity + " ";
            }
        }

        public class NoGrillItemType : OrderItemType
        {
            public override int ProductionAction => 2;

            public override int SpecialModifier => -1;

            public override bool IsGrill => true;
            /// <summary>
            /// The quantity is ignored, so every removed modifier prints the same "NO " prefix.
            /// </summary>
            public override string GetQuantityDescription(int quantity)
            {
                return "NO ";
            }
        }

        public class CommonItemType : OrderItemType
        {
            public override int ProductionAction => 3;

            public override int SpecialModifier => -1;

            /// <summary>
            /// The reference price is subtracted once whatever the quantity: a total of 12 with a
            /// reference of 5 gives 7.
            /// </summary>
            public override decimal GetTotalPrice(OrderItem item)
            {
                return item._totalPrice - item.ReferencePrice;
            }
        }

        public class PromotionItemType : OrderItemType
        {
            public override int ProductionAction => -1;

            public override int SpecialModifier => -1;

            /// <summary>
            /// Suppresses the printed amount for every promotion line, whatever the item holds.
            /// </summary>
            public override bool ShowAmount(OrderItem item)
            {
                return false;
            }
        }

        public class OnlyLightGrillItemType : OrderItemType
        {
            public override int ProductionAction => -1;

            /// <summary>
            /// Special modifiers 3, 2 and 1 each belong to just one grill type here, so
            /// ResolveItemType's first lookup maps them to only-light, only and light respectively.
            /// </summary>
            public override int SpecialModifier => 3;

            public override bool IsGrill => true;
            public override string GetQuantityDescription(int quantity)
            {
                return "ONLY LIGHT ";
            }
        }

        public class OnlyGrillItemType : OrderItemType
        {
            public override int ProductionAction => -1;

            public override int SpecialModifier => 2;

            public override bool IsGrill => true;
            public override string GetQuantityDescription(int quantity)
            {
                return "ONLY ";
            }
        }

        public class LightGrillItemType : OrderItemType
        {
            public override int ProductionAction => -1;

            public override int SpecialModifier => 1;

            public override bool IsGrill => true;
            public override string GetQuantityDescription(int quantity)
            {
                return "LIGHT ";
            }
        }

        public class EmptyDescriptionGrillItemType : OrderItemType
        {
            /// <summary>
            /// This type shares ProductionAction 1 with the added-grill type. ResolveItemType
            /// returns it through its optional-component rule, and it prints no quantity prefix.
            /// </summary>
            public override int ProductionAction => 1;

            public override int SpecialModifier => -1;

            public override bool IsGrill => true;
            public override string GetQuantityDescription(int quantity)
            {
                return String.Empty;
            }
        }

        public class OfferItemType : OrderItemType
        {
            /// <summary>
            /// This type shares ProductionAction 3 with the common type but leaves the item total
            /// unchanged.
            /// </summary>
            public override int ProductionAction => 3;

            public override int SpecialModifier => -1;

            public override decimal GetTotalPrice(OrderItem item)
            {
                return item._totalPrice;
            }
        }

        public class UpChargeItem : OrderItemType
        {
            public override int ProductionAction => -3;

            public override int SpecialModifier => -1;                     

            public override decimal GetTotalPrice(OrderItem item)
            {
                // When BpTotalPrice is 0 or less, the reference price is removed per unit: a total
                // of 10, a reference of 2 and a quantity of 3 give 4.
                return (item.BpTotalPrice > 0) ? item._totalPrice : item._totalPrice - item.ReferencePrice * item.Quantity;
            }
        }

        public class DisplayNumbersInsteadOfModifiersItemType : OrderItemType
        {
            /// <summary>
            /// This type shares ProductionAction 0 with the extra-grill type. ResolveItemType
            /// returns it directly from its display-number branch.
            /// </summary>
            public override int ProductionAction => 0;

            public override int SpecialModifier => -1;

            public override bool IsGrill => true;
        }
    }
}
