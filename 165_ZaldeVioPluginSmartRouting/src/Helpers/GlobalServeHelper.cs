/*
 * Exported through MEF as IGlobalServeHelper, it decides whether a global-serve routing of a
 * LANRAREL order needs production filtering for deliver-early items. It also copies the production
 * status onto a before-route response or resets it.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    [Export(typeof(IGlobalServeHelper))]
    public class GlobalServeHelper : IGlobalServeHelper
    {
        /// <summary>
        /// Non-LANRAREL orders never need production filtering.
        /// </summary>
        public bool IsGlobalServeOnDeliverEarly(string lanrarelExpo, OrderModel order, GlobalServeOriginatorData data)
        {
            if (!order.IsLanrarel)
                return false;

            // A null or blank lanrarelExpo disables the whole-order chute branch, which leaves
            // only the sub-order check.
            var lanrarelExpoPresent = !string.IsNullOrWhiteSpace(lanrarelExpo);
            var filterProdNeeded = false;

            //whole order goes to LANRAREL from LANRAREL OR product goes to its LANRAREL
            if (data.SubOrderId == "0" && data.DestinationType == DestinationType.Chute && lanrarelExpoPresent &&
                data.Destination != lanrarelExpo)
            {
                // Whole order ("0") sent to a chute other than the LANRAREL expo.
                filterProdNeeded = true;
            }

            else if (data.SubOrderId != "0" && order.DeliverEarlySubOrderIds.Contains(data.SubOrderId))
                filterProdNeeded = true;

            // Example: sub-order "3" listed in DeliverEarlySubOrderIds gives true whatever the
            // destination. Whole order "0" sent to chute "A" with expo "B" gives true; sent to
            // chute "B" it gives false.
            return filterProdNeeded;
        }

        public void SetProductionStatus(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // Only PreviouslyRouteElseWhere, Dispatched, OrderFinished and ChangeInLocation are
            // carried to the response unchanged; any other status becomes None.
            if (request.Order.ProductionStatus != ProductionOrderStatus.PreviouslyRouteElseWhere &&
                request.Order.ProductionStatus != ProductionOrderStatus.Dispatched &&
                request.Order.ProductionStatus != ProductionOrderStatus.OrderFinished &&
                request.Order.ProductionStatus != ProductionOrderStatus.ChangeInLocation)
            {
                response.ProductionStatus = new ProductionOrderStatus?(ProductionOrderStatus.None);
            }
            else
            {
                response.ProductionStatus = new ProductionOrderStatus?(request.Order.ProductionStatus);
            }
        }
    }
}
