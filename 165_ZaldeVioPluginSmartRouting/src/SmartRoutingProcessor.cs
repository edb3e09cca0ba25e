/*
 * Runs the before-route hook: it applies the ordered set of imported rules to a routing request,
 * then records which items and sub-orders have been routed to each destination. The items are
 * preprocessed into a tree and the stored order model is loaded. The rules, the routed-state
 * bookkeeping and the decision to store run under one lock, so concurrent calls are serialized.
 * The order model is serialized to JSON before and after, and it is saved asynchronously only if
 * the two snapshots differ. Dump events bracket the whole call and each rule that runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting
{
    [Export(typeof(ISmartRoutingProcessor))]
    internal class SmartRoutingProcessor : ISmartRoutingProcessor
    {
        public SmartRoutingProcessor()
        {
            // Placeholders used until composition sets the imported Logger and Dumper.
            Logger = EmptyLogger.Instance;
            Dumper = EmptyDumper.Instance;

            // Made lazy because the constructor runs before composition fills BeforeRouteRules.
            // The rules are sorted once, on the first BeforeRoute call.
            SortedBeforeRouteRules =
                new Lazy<IBeforeRouteRule[]>(() => SortRulesHelper.SortRules(BeforeRouteRules).ToArray());
        }

        private readonly object _mutex = new object();

        [ImportMany]
        public IBeforeRouteRule[] BeforeRouteRules { get; set; }

        public Lazy<IBeforeRouteRule[]> SortedBeforeRouteRules { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public ISortRulesHelper SortRulesHelper { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        public BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request)
        {
            Dumper.StartEvent(request.Order.OrderKey, 0, "BeforeRoute", request);

            try
            {
                // Builds the items tree before any rule runs, because FormatAlreadyRoutedItemsTo
                // walks ItemsTree later.
                request.Order.ItemsTree = ItemsHelper.PreProcessItems(request.Order.Items);

                OrderModel order = ModelRepository.GetOrder(request.Order.OrderKey);

                // Serialized before any change. A null order gives a null snapshot.
                var beforeJson = ToJson(order);

                lock (_mutex)
                {
                    var response = new BeforeRouteHookResponse();

                    var subOrderId = request.Order.SubOrderId;
                    var destination = request.Destination;

                    foreach (var beforeRouteRule in SortedBeforeRouteRules.Value)
                    {
                        if (beforeRouteRule.ShouldRun(request))
                        {
                            try
                            {
                                Dumper.StartEvent(request.Order.OrderKey, 0, beforeRouteRule.GetType().Name);

                                // Only the rule that switches Abort from false to true is logged.
                                // Later rules that see Abort already set are not logged.
                                var beforeAbort = response.Abort;
                                var result = beforeRouteRule.Run(request, response);

                                if (!beforeAbort && response.Abort)
                                {
                                    Logger.WriteDebug(
                                        "[BeforeRoute] - Rule [{0}] requested to abort routing of order {1} from queue {2} to queue {3}"
                                            .Fmt(beforeRouteRule.GetType().Name, request.Order.OrderKey,
                                                request.Originator,
                                                destination));
                                }

                                // A rule that returns false stops the loop, so rules sorted after
                                // it never run.
                                if (!result)
                                {
                                    Logger.WriteDebug(
                                        "[BeforeRoute] - Rule [{0}] requested to stop processing more rules".Fmt(
                                            beforeRouteRule.GetType().Name));
                                    break;
                                }
                            }
                            finally
                            {
                                Dumper.EndEvent(request.Order.OrderKey, 0, response);
                                // The per-rule dump event is closed in finally even if the rule
                                // throws. Log is then cleared, so what one rule wrote is not
                                // carried into the next rule's state.
                                response.Log = null;
                            }
                        }
                    }

                    // Despite its name, this is true when the parameters do not yet record this
                    // sub-order as routed to the destination. The next line does the same for the
                    // whole order.
                    var orderItemsAlreadyRoutedForSubOrder =
                        !request.Parameters.IsSubOrderAlreadyRoutedTo(subOrderId, destination);

                    var orderItemsAlreadyRouted = !request.Parameters.IsAlreadyRoutedTo(destination);

                    if (!request.IsStoreRequest() &&
                        (orderItemsAlreadyRouted || orderItemsAlreadyRoutedForSubOrder))
                    {
                        // Item indexes left after subtracting those that a filter removes. For
                        // example, with items 0 and 1 and remove filters on both, nothing remains
                        // and the routing is aborted. An order with no items is never aborted
                        // here.
                        var itemsAfterFilteredDistinct =
                            request.Order.Items.Select(a => a.Index).Except(
                                response.ItemFilters.Where(a => a.Remove).Select(a => a.Index));

                        if (request.Order.Items.Count > 0 && !itemsAfterFilteredDistinct.Any())
                        {
                            Logger.WriteDebug(
                                "[BeforeRoute] - Abort routing of order {0} from queue {1} to queue {2} because all items have been removed"
                                    .Fmt(request.Order.OrderKey, request.Originator,
                                        destination));
                            response.Abort = true;
                        }
                    }

                    if (!response.Abort)
                    {
                        // Inside this branch the value is true, so both flags are written as
                        // routed for the destination and the sub-order.
                        if (orderItemsAlreadyRoutedForSubOrder)
                        {
                            if (request.IsProductionRequest())
                            {
                                // need to reset production start time
                                response.ResetProductionStartTime = true;
                            }
                            response.Parameters.SetAlreadyRoutedTo(destination,
                                orderItemsAlreadyRoutedForSubOrder);
                            response.Parameters.SetSubOrderAlreadyRoutedTo(subOrderId, destination,
                                orderItemsAlreadyRoutedForSubOrder);
                        }

                        var alreadyRoutedItemsText =
                            FormatAlreadyRoutedItemsTo(request, response, order);

                        response.Parameters.SetAlreadyRoutedItemsTo(subOrderId, destination, alreadyRoutedItemsText);

                        // Called after FormatAlreadyRoutedItemsTo, which may already have marked
                        // items true. SetOrderItemCodes adds only missing codes, so those flags
                        // are kept.
                        SetOrderItemCodes(request, order);
                    }

                    var afterOrder = order;
                    var afterJson = ToJson(afterOrder);
                    // The snapshots differ only if the rules or the calls above changed the order
                    // model, so an untouched order is not stored.
                    if (beforeJson != afterJson)
                    {
                        // Stored asynchronously and without waiting, a failed store being logged;
                        // a null order has a null snapshot on both sides and is never stored.
                        ModelRepository.StoreOrderAsync(afterOrder).ContinueWith(t => Logger.WriteDebug("[BeforeRoute] - Storing order {0} failed: {1}".Fmt(request.Order.OrderKey, t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    }

                    Dumper.EndEvent(request.Order.OrderKey, 0, response);

                    return response;
                }
            }
            catch (Exception ex)
            {
                // Closes the top-level dump event with the exception, then rethrows it to the
                // caller.
                Dumper.EndEvent(request.Order.OrderKey, 0, ex, ex.ToString());
                throw;
            }
        }

        private void SetOrderItemCodes(BeforeRouteHookRequest request, OrderModel orderModel)
        {
            // Applies only to store requests that have a stored order model.
            if (!request.IsStoreRequest() || orderModel == null)
            {
                return;
            }

            var currentItems = request.Order.Items.Select(a => a.Code.ToString()).ToList();

            // If every current item code is already a key in RoutedItemsToProduction, the model is
            // left unchanged, including RegularOrderCanBeGlobalServed.
            if (
                !currentItems.Except(orderModel.RoutedItemsToProduction.Select(a => a.Key)).Any()
            )
            {
                return;    
            }

            currentItems.Each(
                a =>
                {
                    //Only add it, don't write over the flag if the item is already there
                    if (!orderModel.RoutedItemsToProduction.ContainsKey(a))
                    {
                        orderModel.RoutedItemsToProduction[a] = false;
                    }
                });

            // Set only when at least one new code was added. For example, with keys {A: true} and
            // items A and B, B is added as false and this flag is cleared.
            orderModel.RegularOrderCanBeGlobalServed = false;
        }

        private string FormatAlreadyRoutedItemsTo(BeforeRouteHookRequest request, BeforeRouteHookResponse response,
            OrderModel orderModel)
        {
            var subOrderId = request.Order.SubOrderId;
            var destination = request.Destination;
            var hasExistingValues = response.Parameters.ContainsKey("SR_AlreadyRoutedItemsTo_{0}_{1}".Fmt(subOrderId, destination));
            // If a rule already wrote the list for this sub-order and destination into the
            // response, that list is extended. Otherwise the list from the request is used.
            var alreadyRoutedItems = hasExistingValues
                ? response.GetAlreadyRoutedItems(subOrderId, destination)
                : request.GetAlreadyRoutedItems();

            // Finds the tree nodes that a filter removes or re-quantifies. The second Recursive
            // pass adds their descendants, and negative indexes are dropped.
            var itemsTree = request.Order.ItemsTree.Recursive().Where(itemTree =>
                response.ItemFilters.Any(itemFilter =>
                    (itemFilter.Quantity.HasValue || itemFilter.Remove) && itemFilter.Index == itemTree.Index));

            var filteredItemsWithChildren =
                itemsTree.Recursive().Where(a => a.Index >= 0).Select(a => a.Index);

            var isNotUhcQueue = request.Destination != Config.UhcAlertQueue.Value;

            var isProduction = request.IsProductionRequest();

            request.Order.Items.ForEach(item =>
            {
                // Skips codes already listed, which keeps the list free of duplicates, and skips
                // items whose index is filtered or sits under a filtered parent.
                if (alreadyRoutedItems.Contains(item.Code.ToString()))
                    return;

                if (filteredItemsWithChildren.Any(itemFilter => itemFilter == item.Index))
                    return;

                alreadyRoutedItems.Add(item.Code.ToString());

                // Production flags are set only for production requests to destinations other than
                // the UHC alert queue, and only when an order model exists.
                if (isProduction && isNotUhcQueue && orderModel != null)
                {
                    orderModel.RoutedItemsToProduction[item.Code.ToString()] = true;
                }
            });

            // Comma-joined. For example, with existing "A", items A(0), B(1), C(2) and a remove
            // filter on index 2, the result is "A,B".
            return string.Join(",", alreadyRoutedItems);
        }

        private string ToJson(OrderModel order)
        {
            if (order == null) return null;

            return JsonConvert.SerializeObject(order, Formatting.None);
        }
    }
}
