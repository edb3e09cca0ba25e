/*
 * Decides, for a global serve on a LANRAREL order, whether a route carries only deliver-early
 * items and cancels it if so. ShouldRun loads the order and requires global-serve originator data,
 * a global serve on deliver-early items, and a production status that is neither COMPLETE nor
 * TOP_COMPLETE. Run then either lets the global-serve helper set the production status or sets
 * CANCELED itself, and it returns true on every path.
 */
namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.Configuration;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Plugin.SmartRouting.Dump;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Helpers;
    using ZaldeVio.Plugin.SmartRouting.Model;

    /// <summary>
    /// During a global serve of deliver-early items on a LANRAREL order, this rule cancels the route
    /// when the routed items are only the deliver-early ones.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class BlockGlobalServeOnNonDeliverEarlyItems : BeforeRouteRuleBase
    {
        /// <summary>
        /// Logger starts as EmptyLogger and is replaced if an import supplies one; Clock has no
        /// Import attribute, so it stays SystemClock unless assigned directly.
        /// </summary>
        public BlockGlobalServeOnNonDeliverEarlyItems()
        {
            this.Logger = EmptyLogger.Instance;
            this.Clock = SystemClock.Instance;
        }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        public IClock Clock { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IGlobalServeHelper GlobalServeHelper { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            // Only apply when global serve is true
            var globalServeOriginator = request.Parameters.GetGlobalServeOriginatorData();
            var order = this.ModelRepository.GetOrder(request.Order.OrderKey);
            // A missing model order or missing global-serve originator data stops the rule before
            // any global-serve check is made.
            if (order == null || globalServeOriginator == null)
            {
                return false;
            }

            var isGlobalServeOnDeliverEarly = this.GlobalServeHelper.IsGlobalServeOnDeliverEarly(this.Config.LanrarelExpoQueue.Value,
                    order,
                    globalServeOriginator);

            // A request already at COMPLETE or TOP_COMPLETE is excluded, so the rule only runs
            // while the order is in an earlier production state.
            var serveOnNonDeliverEarlyItems = ((request.Order.ProductionStatus == ProductionOrderStatus.COMPLETE) || (request.Order.ProductionStatus == ProductionOrderStatus.TOP_COMPLETE));

            return isGlobalServeOnDeliverEarly && !serveOnNonDeliverEarlyItems && order.IsLanrarel;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // The deliver-early item codes are turned into strings so they can be compared with
            // the already-routed item list below.
            var expectedLanrarelCodes = this.ItemsHelper.GetDeliveryEarlyRelatedIndexes(request.Order.ItemsTree)
                .Select(a => request.Order.Items.GetCode(a).ToString()).ToList();

            var runBlock = this.MonitorRequestHelper.IsLanrarelDressConfigured &&
                           this.MonitorRequestHelper.IsLanrarelDressRequest(request.Destination);

            var checkGSRules = (this.MonitorRequestHelper.IsLanrarelExpoConfigured &&
                                 this.MonitorRequestHelper.IsLanrarelExpoRequest(request.Destination)) ||
                                runBlock;

            // LANRAREL expo and dress destinations always take the global-serve production status and
            // are never cancelled here.
            if (checkGSRules)
            {
                this.GlobalServeHelper.SetProductionStatus(request, response);
                return true;
            }

            // ToList evaluates the routed items once, and both set checks below reuse that list.
            var routedItems = request.GetAlreadyRoutedItems().ToList();
            // If none of the deliver-early codes is among the routed items, this is not a
            // deliver-early serve, so the route proceeds with the global-serve status.
            if (!expectedLanrarelCodes.Intersect(routedItems).Any())
            {
                //CURRENTLY, routed items aren't removed from routed list when a PLU deletion occurs.
                //THIS IS OK AS LONG AS THIS SCENARIO GETS HANDLED CORRECTLY
                this.GlobalServeHelper.SetProductionStatus(request, response);
                return true;
            }

            // Any routed item outside the deliver-early set means other items travel too, so the
            // route is kept. For example, routed {A, B} with expected {A} leaves B over and the
            // route goes on, while routed {A} alone falls through to the cancel below.
            if (routedItems.Except(expectedLanrarelCodes).Any())
            {
                this.GlobalServeHelper.SetProductionStatus(request, response);
                return true;
            }

            // Only deliver-early items remain on this route, so it is cancelled for this
            // destination.
            response.ProductionStatus = ProductionOrderStatus.CANCELED;

            return true;
        }
    }
}
