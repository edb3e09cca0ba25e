/*
 * Builds per-order timing state from store requests and keeps it in the model repository. Run
 * fetches or creates the order model and computes the two highest times over positive-quantity
 * items. It then derives the LANRAREL flags and copies start times and the stopped state from the
 * request parameters. Marking the store data as retrieved makes ShouldRun skip later store
 * requests for the order. The exception is when LANRAREL removal is flagged again; that flag is
 * cleared here after one recompute.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts;
using OrdersDb = ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// Computes and stores per-order timing data from store requests: highest regular and LANRAREL cook
    /// times, LANRAREL flags, production start and LANRAREL-stopped state.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class RetrieveOrderDataFromStoreArea : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IProductHelper ProductHelper { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest())
            { return false; }

            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            // Runs when there is no model yet, when store data has not been read, or when LANRAREL
            // products must be recomputed for removal.
            return orderModel == null ||
                    !orderModel.HasRetrievedOrderDataFromStoreArea ||
                    orderModel.ShouldRemoveLanrarelProducts;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // ShouldRun can pass with no model yet, so the model is created here from the order
            // key and destination.
            OrderModel orderModel = ModelRepository.GetOrCreateOrder(request.Order.OrderKey, request.Destination);
            IList<Item> itemsTree = request.Order.ItemsTree;

            bool hasDtDrink = false;
            // The tree is flattened, so nested children count alongside top-level items.
            List<Item> orderItems = itemsTree.Recursive().ToList();
            // No items are passed as already routed, so the whole flattened order is considered.
            var itemsForFiltering = ItemsHelper.GetItemsForFiltering(orderItems, new List<string>());

            // The highest prep time among non-LANRAREL items with a positive quantity. DefaultIfEmpty
            // makes an order with no such items give 0. Passing hasDtDrink by ref lets the helper
            // flag a drink item.
            int maxTime = itemsForFiltering
                .Where(item => item.MultipliedQuantity > 0 && !ItemsHelper.IsLanrarelProduct(item.Code))
                .Select(item =>
                ItemsHelper.GetDressPrepTime(item.Code,
                                            request.Order.PodType,
                                            orderModel.PosSourceComputedFromOrderKey,
                                            ProductHelper.GetDressPrepTime(item.Code),
                                            ref hasDtDrink))
                .DefaultIfEmpty()
                .Max();
            orderModel.HighestRegularTime = maxTime;
            // The cast to int? lets Max return null on no LANRAREL items, which becomes 0.
            orderModel.HighestLanrarelTime = orderItems.Where(item => item.MultipliedQuantity > 0 && ItemsHelper.IsLanrarelProduct(item.Code))
                                                  .Max(lanrarel => (int?)ItemsHelper.CalculateCookTime(lanrarel)) ?? 0;

            // When a drink was flagged, the regular time is not allowed to fall below the model's
            // current highest time. Example: a computed 90 with a current 150 becomes 150.
            if (hasDtDrink && orderModel.HighestRegularTime < orderModel.CurrentHighestTime)
            {
                orderModel.HighestRegularTime = orderModel.CurrentHighestTime;
            }

            bool hasDraviDexItem = orderItems.Where(item => item.MultipliedQuantity > 0 &&
                                                            ItemsHelper.IsLanrarelProduct(item.Code))
                                                            .Any(lanrarel => lanrarel.Children.Any(child => child.MultipliedQuantity > 0 && ProductHelper.IsProtein(child.Code))) &&
                                                            !orderModel.ShouldRemoveLanrarelProducts;
            // A grill item needs a protein child on a LANRAREL product, a positive LANRAREL time, and no
            // pending removal.
            orderModel.HasDraviDexItem = hasDraviDexItem &&
                                         orderModel.HighestLanrarelTime > 0 &&
                                          !orderModel.ShouldRemoveLanrarelProducts;
            // IsLanrarel is true whenever a positive-quantity LANRAREL product is present, even
            // when pending removal leaves HasDraviDexItem false.
            orderModel.IsLanrarel = orderModel.HasDraviDexItem || orderItems.Any(item => item.MultipliedQuantity > 0 && ItemsHelper.IsLanrarelProduct(item.Code));

            // Clearing the flag means a removal request triggers only one recompute. After that,
            // ShouldRun fails again because the store data is already marked retrieved.
            if (orderModel.ShouldRemoveLanrarelProducts)
            {
                orderModel.ShouldRemoveLanrarelProducts = false;
            }

            // The start time is copied from the parameters only while the model reports that
            // production has not started.
            if (!orderModel.ProductionHasStarted)
            {
                if (request.Parameters.GetProductionStartTime().HasValue)
                    orderModel.ProductionStartTime = request.Parameters.GetProductionStartTime();
            }

            // The first protein start time is taken from the first request that carries it and is
            // not overwritten afterwards.
            if (!orderModel.FirstHighestCooktimeProteinStartTime.HasValue)
            {
                if (request.Parameters.GetFirstHighestCooktimeProteinStart().HasValue)
                    orderModel.FirstHighestCooktimeProteinStartTime = request.Parameters.GetFirstHighestCooktimeProteinStart();
            }

            // Once the stopped state is true in the model, requests cannot clear it. When a later
            // request lacks the parameter, the model's value is written back into the response
            // parameters.
            if (!orderModel.WasLanrarelStopped)
            {
                if(request.Parameters.WasLanrarelStopped().HasValue)
                {
                    orderModel.WasLanrarelStopped = request.Parameters.WasLanrarelStopped().Value;
                }
            }
            else
            {
                if(!request.Parameters.WasLanrarelStopped().HasValue)
                {
                    response.Parameters.SetWasLanrarelStopped(orderModel.WasLanrarelStopped);
                }
            }

            // SaleStatus is compared for equality with either voided value, so a combined flag
            // value would not match.
            orderModel.IsVoided = request.Order.SaleStatus == OrdersDb.Objects.SaleStatus.VoidedAsSold || request.Order.SaleStatus == OrdersDb.Objects.SaleStatus.VoidedAsCreated;
            // Without this mark, ShouldRun would pass again for every later store request of the
            // order.
            orderModel.HasRetrievedOrderDataFromStoreArea = true;
            response.Log = "HasDraviDexItem: {0}, HighestTime: {1}, ProductionHasStarted: {2}, ProductionStartTime: {3}".Fmt(orderModel.HasDraviDexItem, orderModel.HighestLanrarelTime, orderModel.ProductionHasStarted, orderModel.ProductionStartTime);

            return true;
        }
    }
}
