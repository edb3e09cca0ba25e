/*
 * Reshapes routing for orders whose model has ShouldResetLanrarel set, but only for production
 * requests that are neither expo nor store and not already Complete. Run compares the
 * LanrarelResetQty in the request parameters with the model's value. On a mismatch, it may ask for
 * a new sub-order built from the routed items and writes the model's quantity into the response
 * parameters. On a match, it filters items on the deliver-early split: a sub-order keeps its
 * non-deliver-early items, and SubOrderId 0 keeps only its deliver-early-related items while its
 * production timing and already-routed markers are cleared. FilterItemsNotInIndexes does the
 * filtering, and it keeps any parent that has a kept descendant.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Framework.Logging;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class ModifyLanrarelResetOrder : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public IProductHelper ProductHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (request.Order.ProductionStatus == ProductionOrderStatus.Complete)
                return false;

            if (request.IsExpoRequest() || request.IsStoreRequest())
                return false;

            var lanrarelOrder = ModelRepository.GetOrder(request.Order.OrderKey);

            // An order the repository does not know has no reset to apply.
            return lanrarelOrder != null && lanrarelOrder.ShouldResetLanrarel;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var lanrarelOrder = ModelRepository.GetOrder(request.Order.OrderKey);
            var lanrarelReset = lanrarelOrder.LanrarelResetQty;

            // The list is materialized because it is searched repeatedly below.
            var deliveryEarlyRelatedIndexes = ItemsHelper.GetDeliveryEarlyRelatedIndexes(request.Order.ItemsTree).ToList();

            if (request.Parameters.GetLanrarelResetQty() == lanrarelReset)
            {
                var notDeliveryEarlyIndexes =
                    request.Order.Items.Select(a => a.Index).Except(deliveryEarlyRelatedIndexes);

                // This flattens the tree, so FilterItemsNotInIndexes visits every node, not only
                // top-level items.
                var itemTree = request.Order.ItemsTree.Recursive().ToList();

                // A sub-order is reshaped only once: when NotRouted is already tracked, no item
                // filtering happens here, and only the value-meal step below runs.
                if (request.Order.SubOrderId > 0 &&
                    !request.Order.TrackProductionStatus.HasFlag(ProductionOrderStatus.NotRouted))
                {
                    response.ProductionStatus = ProductionOrderStatus.NotRouted;
                    // Passing the non-deliver-early indexes filters out the deliver-early-related
                    // items, so the sub-order carries the rest.
                    FilterItemsNotInIndexes(itemTree, response, notDeliveryEarlyIndexes.ToList());
                }
                else if (request.Order.SubOrderId == 0)
                {
                    // Here the order is reversed: SubOrderId 0 keeps its deliver-early-related
                    // items and filters everything else.
                    FilterItemsNotInIndexes(itemTree, response,
                        deliveryEarlyRelatedIndexes);

                    response.Parameters.SetProductionStartTime(null);
                    response.Parameters.SetFirstHighestCooktimeProteinStart(null);

                    response.Parameters.SetAlreadyRoutedTo(request.Destination, false);
                    // These are item codes as strings, not indexes.
                    var alreadyRoutedItems =
                        request.Order.Items.Where(a => notDeliveryEarlyIndexes.Contains(a.Index))
                            .Select(a => a.Code.ToString());
                    // For example, already-routed codes 10, 20, 30 with non-deliver-early code 20
                    // leave "10,30". Except also drops duplicate codes.
                    var itemToDispatch = request.GetAlreadyRoutedItems()
                        .Except(alreadyRoutedItems).ToList();

                    response.Parameters.SetAlreadyRoutedItemsTo(request.Order.SubOrderId, request.Destination,
                        string.Join(",", itemToDispatch));
                    response.Parameters.SetSubOrderAlreadyRoutedTo(request.Order.SubOrderId,
                        request.Destination, false);
                    // The model's timing is cleared too, so later rules reading the order model
                    // agree with the cleared response parameters.
                    lanrarelOrder.ProductionStartTime = null;
                    lanrarelOrder.FirstHighestCooktimeProteinStartTime = null;
                }

                // A value meal or choice whose children are all filtered is filtered as well, so
                // no empty parent is routed.
                ItemsHelper.GetValueMealOrChoiceWithAllChildrenFiltered(request.Order.ItemsTree,
                    response.ItemFilters.GetIndexes()).Each(a => response.ItemFilters.Add(a, true));

                return request.Order.SubOrderId != 0;
            }

            // These are indexes of non-negative items that are neither deliver-early-related nor a
            // value meal or choice.
            var isAllRoutingItemMatchValueMealOrChoice = request.Order.ItemsTree.Recursive()
                .Where(a => !deliveryEarlyRelatedIndexes.Contains(a.Index) && !ProductHelper.IsValueMealOrChoice(a.Code)) //Not Delivery Early and not VM or Range
                .Where(a => a.Index >= 0)
                .Select(item => item.Index);

            // A sub-order is requested when the order has no deliver-early items at all, or when
            // some routable item is not yet in the response filters.
            if (request.Order.Items.All(a => !a.IsDeliverEarly)
                || isAllRoutingItemMatchValueMealOrChoice.Any(notDelivery =>
                    response.ItemFilters.All(filter => filter.Index != notDelivery)))
            {
                // For example, a last sub-order id of 2 gives 3, which is recorded, added to
                // SubOrderIds and marked as already routed to this destination.
                var newSubOrder = request.Parameters.GetLastSubOrderId() + 1;

                response.Parameters.SetLastSubOrderId(newSubOrder);
                response.Parameters.SetCreateSubOrderFromRoutedItems(true);
                response.Parameters.SetLanrarelResetQty(lanrarelReset);

                response.SubOrderIds.Add(newSubOrder);
                response.Parameters.SetSubOrderAlreadyRoutedTo(newSubOrder, request.Destination, true);
            }
            return false;
        }

        /// <summary>
        /// An item is filtered only when its index is non-negative and neither it nor any
        /// descendant is in the list. With indexes [4], an item whose child has index 4 stays,
        /// while an unrelated item with index 2 is filtered.
        /// </summary>
        private void FilterItemsNotInIndexes(IList<Item> items, BeforeRouteHookResponse response, List<int> indexes)
        {
            foreach (var item in items)
            {
                if (item.Index < 0) continue;
                if (indexes.Contains(item.Index)) continue;
                if (item.Children.Recursive().Any(a => indexes.Contains(a.Index))) continue;
                response.ItemFilters.Add(item.Index, true);
            }
        }
    }
}
