/*
 * Chooses the HideOnOrb parameter for expo and store requests on orders whose model has IsLanrarel
 * set. Run checks its cases in a fixed order, and the first one that matches wins. A table-service
 * order with a tag is shown when the TableServiceOrdersToDisplayOnORB setting is non-empty. A
 * SubOrderId-0 order on a store request, or when no LANRAREL expo is configured, is hidden unless
 * it qualifies as takeout. An order on a deliver-early cell is shown. Any other order follows the
 * takeout result.
 */
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using Newtonsoft.Json;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// Before-route rule that sets pickup-board visibility for expo and store requests on LANRAREL
    /// orders.
    /// </summary>
    [Export(typeof (IBeforeRouteRule))]
    public class HideLanrarelExpoOrderOnOrb : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsExpoRequest() && !request.IsStoreRequest())
                return false;

            var order = ModelRepository.GetOrder(request.Order.OrderKey);

            return order != null && order.IsLanrarel;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // Only takeout orders can show on the board, and only when ShowLanrarelTakeOutOnOrb is
            // enabled.
            var isLanrarelOrder = Config.ShowLanrarelTakeOutOnOrb.Value && request.Order.SaleType == SaleType.TakeOut;

            // Only non-emptiness of the setting is tested, not whether it lists this order.
            if (!Config.TableServiceOrdersToDisplayOnORB.Value.IsNullOrEmpty() &&
                request.Order.SaleType == SaleType.TableService && !request.Order.TableTagId.IsNullOrEmpty())
            {
                response.Parameters.SetHideOnOrb(false);
                return true;
            }

            if (request.IsStoreRequest() || !MonitorRequestHelper.IsLanrarelExpoConfigured)
            {
                // Orders with a non-zero SubOrderId skip this case and go on to the checks below.
                if (request.Order.SubOrderId == 0 && !isLanrarelOrder)
                {
                    response.Parameters.SetHideOnOrb(true);
                    return true;
                }
            }


            // A deliver-early cell on the destination queue counts whether it is marked in the
            // request parameters or was already set in the response by an earlier rule.
            if (request.Parameters.IsDeliverEarlyCellOnQueue(request.Destination) ||
                response.Parameters.IsDeliverEarlyCellOnQueue(request.Destination))
            {
                response.Parameters.SetHideOnOrb(false);
                return true;
            }

            // For example, a takeout order with ShowLanrarelTakeOutOnOrb on gives isLanrarelOrder
            // true, so HideOnOrb is false; any other order is hidden.
            response.Parameters.SetHideOnOrb(!isLanrarelOrder);
            return true;
        }
    }
}
