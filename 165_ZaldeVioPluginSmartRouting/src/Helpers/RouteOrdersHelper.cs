/*
 * Decides whether an order is routed by turning a route-orders setting into a SaleStatus and
 * checking it against the order's tracked sale status. A per-workstation entry, matched on the
 * request originator, may override the setting separately for Lanrarel and regular orders;
 * otherwise the generic Config.RouteOrders applies.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    using System.ComponentModel.Composition;
    using System.Linq;

    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Plugin.SmartRouting.Extensions;

    [Export(typeof(IRouteOrdersHelper))]
    public class RouteOrdersHelper : IRouteOrdersHelper
    {
        [Import]
        public Config Config { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        public bool ShouldRoute(BeforeRouteHookRequest request)
        {
            // Any item anywhere in the item tree, not only top-level items, marks the whole order
            // as a Lanrarel order.
            var orderHasLanrarel = request.Order.ItemsTree.Recursive().Any(ItemsHelper.HasLanrarel);
            // The first entry whose node name equals the originator wins; no match leaves
            // routeOrders empty.
            var posRouteOrdersList = Config.PosRouteOrdersList.FirstOrDefault(a => a.NodeName.Value == request.Originator);

            var routeOrders = string.Empty;
            if (posRouteOrdersList != null)
            {
                // Overrides per workstation
                if (posRouteOrdersList.Lanrarel?.Value != null && orderHasLanrarel)
                {
                    routeOrders = posRouteOrdersList.Lanrarel.Value;
                }
                else if (posRouteOrdersList.Regular?.Value != null && !orderHasLanrarel)
                {
                    routeOrders = posRouteOrdersList.Regular.Value;
                }
            }

            // Validations based on configuration
            SaleStatus targetSaleStatus;

            switch (routeOrders.ToUpper())
            {
                case "AFTERTOTAL":
                    targetSaleStatus = SaleStatus.AfterTotal;
                    break;
                case "AFTERSTORE":
                    targetSaleStatus = SaleStatus.AfterStore;
                    break;
                case "ONPAID":
                    targetSaleStatus = SaleStatus.OnPaid;
                    break;
                // Empty or unrecognised values land here: a generic value of AFTERTOTAL in any
                // case gives DoRouteOrders, anything else, null included, gives OnPaid.
                default:
                    // Overrides for generic config
                    targetSaleStatus = !StringHelper.CompareIgnoreCase(Config.RouteOrders.Value, "AFTERTOTAL")
                            ? SaleStatus.OnPaid
                            : SaleStatus.DoRouteOrders;
                    break;
            }

            // SaleStatus is compared as flags, so routing happens when any bit of the target is
            // also set in TrackSaleStatus.
            return (targetSaleStatus & request.Order.TrackSaleStatus) != 0;
        }
    }
}
