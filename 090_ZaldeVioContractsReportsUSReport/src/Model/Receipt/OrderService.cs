/*
 * Resolves which order type and which line-item type a receipt uses, drawing the candidates from
 * the public static fields of OrderTypes and OrderItemTypes by reflection. Create picks the first
 * order type that accepts the view and tender data, falls back to COMMON, and stamps the view's
 * tax mode on that shared instance. ResolveItemType works through a fixed sequence of checks:
 * display-number mode, untied upcharges, special-modifier matches, removed grills, optional
 * components and promotion ids, and finally a ProductionAction lookup with Default as the
 * fallback. The static IsDisplayNumber flag carries over between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class OrderService
    {
        /// <summary>
        /// Select is deferred, so the field values are read again by reflection on each
        /// enumeration; these lists always return the same static instances.
        /// </summary>
        private static readonly IEnumerable<OrderType> _orderTypes = typeof(OrderTypes).GetFields().Select(x => (OrderType)x.GetValue(null));
        private static readonly IEnumerable<OrderItemType> _orderItemTypes = typeof(OrderItemTypes).GetFields().Select(x => (OrderItemType)x.GetValue(null));

        public static OrderType Create(View view, IEnumerable<ItemTenderView> itemTenderViews)
        {
            // The returned instance comes from a static field, so SetTaxMode changes state that
            // every later holder of that order type sees.
            var orderType = _orderTypes.FirstOrDefault(x => x.IsDataType(view, itemTenderViews)) ?? OrderTypes.COMMON;
            orderType.SetTaxMode(view.TaxMode);

            return orderType;
        }

        /// <summary>
        /// Esse flag será true caso uma entrada em Display Number Instead of Modifiers for encontrada na visão.
        /// Qualquer item cuja exitir esse modifier, o flag será colocado como true.
        /// </summary>
        public static bool IsDisplayNumber { get; set; }

        public static OrderItemType ResolveItemType(int productionAction, int quantity, bool isGrill, int specialModifier, int defaultQuantity, int maxQuantity, int productType, string promotionId, bool isUpCharge, bool isDisplayNumber)
        {
            // Matches on SpecialModifier together with IsGrill; this result is used by the
            // display-number branch and by the check further down.
            var orderItemCombinedProductionAction = _orderItemTypes.FirstOrDefault(c => c.SpecialModifier == specialModifier && c.IsGrill == isGrill);
            
            //If DisplayNumbersInsteadOfModifier has value true, that means the item has Display Number Instead of Modifier set
            if (!IsDisplayNumber)
            {
                IsDisplayNumber = isDisplayNumber;
            }

            if (IsDisplayNumber && !isUpCharge)
            {
                if (orderItemCombinedProductionAction == OrderItemTypes.LightGrill || orderItemCombinedProductionAction == OrderItemTypes.OnlyGrill)
                {
                    return orderItemCombinedProductionAction;
                }

                // An optional grill component with default quantity 0 and maximum 1 prints with no
                // prefix, even in display-number mode.
                if (isGrill && defaultQuantity == 0 && maxQuantity == 1 && productType == (int)PosContracts.OrdersDb.Objects.ProductType.OptionalComponent)
                {
                    return OrderItemTypes.EmptyDescriptionGrill;
                }

                return OrderItemTypes.DisplayNumbersInsteadOfModifiers;
            }

            // This is reached only outside display-number mode or for upcharges; an upcharge tied
            // to a promotion id falls through to the checks below.
            if (isUpCharge && string.IsNullOrWhiteSpace(promotionId))
            {
                return OrderItemTypes.UpCharge;
            }

            if (orderItemCombinedProductionAction != null)
            {
                return orderItemCombinedProductionAction;
            }

            // A negative quantity on a grill modifier means removal; for example, -1 resolves to
            // NoGrill.
            if (isGrill && quantity < 0)
            {
                return OrderItemTypes.NoGrill;
            }

            if (isGrill && defaultQuantity == 0 && maxQuantity == 1 && productType == (int)PosContracts.OrdersDb.Objects.ProductType.OptionalComponent)
            {
                return OrderItemTypes.EmptyDescriptionGrill;
            }
            if (!string.IsNullOrWhiteSpace(promotionId))
            {
                return OrderItemTypes.Offer;
            }

            // Several kinds share a ProductionAction, so the first match returned by reflection
            // wins; no match yields Default.
            return _orderItemTypes.FirstOrDefault(c => c.ProductionAction == productionAction && c.IsGrill == isGrill) ?? OrderItemTypes.Default;
        }

    }
}
