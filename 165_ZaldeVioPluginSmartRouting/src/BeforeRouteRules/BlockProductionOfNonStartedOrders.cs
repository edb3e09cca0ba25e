/*
 * Holds back production-bound requests for orders known to the model repository until production
 * has started, unless a deliver-early item, an earlier routing to the same destination or an item
 * whose original dress prep time can't be calculated lets part of the order through. ShouldRun
 * picks the requests and Run either aborts the request or trims the response's item filters.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
	[Export(typeof (IBeforeRouteRule))]
	public class BlockProductionOfNonStartedOrders : BeforeRouteRuleBase
	{
		[Import]
		public IModelRepository ModelRepository { get; set; }

		[Import]
		public Config Config { get; set; }

		[Import]
		public IMonitorRequestHelper MonitorRequestHelper { get; set; }

		[Import]
		public IItemsHelper ItemsHelper { get; set; }

		public override bool ShouldRun(BeforeRouteHookRequest request)
		{
			// Lanrarel dress requests are never held back by this rule.
			if (MonitorRequestHelper.IsLanrarelDressRequest(request.Destination))
			{
				return false;
			}

			// Only the top-level order (SubOrderId 0) of a known order is handled, so sub-orders
			// always pass this rule untouched.
			return ModelRepository.GetOrder(request.Order.OrderKey) != null
				&& request.IsProductionRequest()
				&& request.Order.SubOrderId == 0;
		}

		public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
		{
			var orderes = ModelRepository.GetOrder(request.Order.OrderKey);
			// A started order passes through unless it is flagged for a Lanrarel reset.
			if (orderes.ProductionHasStarted && !orderes.ShouldResetLanrarel)
			{
				return true;
			}

			var isAlreadyRoutedToProduction = request.Parameters.IsAlreadyRoutedTo(request.Destination);
			var hasDeliverEarlyItem = request.Order.Items.Any(a => a.IsDeliverEarly);
			var hasItemThatCannotBeCalculated = request.Order.Items.Any(
				a => !ItemsHelper.CanOriginalDressPrepTimeBeCalculated(a.Code, request.Order.PodType, orderes.PosSourceComputedFromOrderKey));

			// The request is aborted only when all three escape cases are false, so a single
			// deliver-early item is enough to let the order through filtered.
			if (!hasDeliverEarlyItem && !isAlreadyRoutedToProduction && !hasItemThatCannotBeCalculated)
			{
				response.Abort = true;
				return false;
			}

			DeliveryEarlyHelper.FilterNonDeliverEarlyItems(request.Order.ItemsTree, response, 
				ItemsHelper.CanOriginalDressPrepTimeBeCalculated, 
				request.Order.PodType, orderes.PosSourceComputedFromOrderKey);

			// GetIndexes can yield -1 for a routed item missing from the order, and those entries
			// are dropped so they never match a filter index.
			var alreadyRoutedItems = request.GetAlreadyRoutedItems().ToInt()
				.SelectMany(routedItem => request.Order.Items.GetIndexes(routedItem)).Where(itemIndex => itemIndex != -1);

			// The index query is deferred and is evaluated again for each filter it checks.
			response.ItemFilters = response.ItemFilters.Where(itemFilter => !alreadyRoutedItems.Contains(itemFilter.Index)).ToList();

			return true;
		}
	}
}
