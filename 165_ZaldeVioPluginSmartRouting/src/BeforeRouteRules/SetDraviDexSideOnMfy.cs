/*
 * For production requests, when no LANRAREL dress station is configured, writes the order's
 * DraviDex monitor sides into the response parameters. This happens only once production has
 * started on an order that has or had a DraviDex item. The sides are deduplicated, sorted and
 * joined with "/".
 */
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using Newtonsoft.Json;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class SetDraviDexSideOnMfy : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsProductionRequest())
                return false;

            if (MonitorRequestHelper.IsLanrarelDressConfigured)
                return false;

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            if (order == null || !order.HasOrHadDraviDexItem)
                return false;
            if (!order.ProductionHasStarted)
                return false;
            // An empty protein list would yield an empty side string, so the rule does not run.
            if (order.ProteinList.Count == 0)
                return false;
            return true;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var order = ModelRepository.GetOrder(request.Order.OrderKey);

            response.Parameters.SetDraviDexSide(DetermineDraviDexSides(order));

            return true;
        }

        /// <summary>
        /// Blank sides are dropped. For example, proteins on "Right", "Left", "Right" and "" give
        /// "Left/Right".
        /// </summary>
        private static string DetermineDraviDexSides(OrderModel order)
        {
            return string.Join("/", order.ProteinList.Where(a => !string.IsNullOrWhiteSpace(a.MonitorSide))
                .Select(a => a.MonitorSide).Distinct().OrderBy(a => a));
        }
    }
}
