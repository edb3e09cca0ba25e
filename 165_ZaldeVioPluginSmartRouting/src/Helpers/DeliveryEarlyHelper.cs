/*
 * Marks items that are not deliver-early for filtering in a before-route hook response, keyed by
 * item index. Both overloads walk the item tree the same way. The second also needs a
 * caller-supplied predicate on item code, pod type and POS source to return true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Plugin.SmartRouting.Extensions;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public class DeliveryEarlyHelper
    {
        /// <summary>
        /// An item is filtered whole when neither it nor anything in Children.Recursive() is
        /// deliver-early. If some descendant is deliver-early, the method recurses into the
        /// children so only their non-early branches get filtered. Deliver-early items and items
        /// with negative Index are skipped along with their children.
        /// </summary>
        public static void FilterNonDeliverEarlyItems(IEnumerable<Item> items, BeforeRouteHookResponse response)
        {
            foreach (var item in items)
            {
                if (!item.IsDeliverEarly && item.Index >= 0)
                {
                    var anyChildDeliverEarly = item.Children.Recursive().Any(a => a.IsDeliverEarly);
                    if (!anyChildDeliverEarly)
                        response.ItemFilters.Add(item.Index, true);
                    else FilterNonDeliverEarlyItems(item.Children, response);

                }
            }
        }
        /// <summary>
        /// Same walk, but an item whose Code fails the predicate is left unfiltered and its
        /// children are not visited.
        /// </summary>
        public static void FilterNonDeliverEarlyItems(IEnumerable<Item> items, BeforeRouteHookResponse response, Func<int, PodType, string, bool> canOriginalDressPrepTimeBeCalculated, PodType podType, string posSource)
        {
            foreach (var item in items)
            {
                if (!item.IsDeliverEarly && item.Index >= 0 && canOriginalDressPrepTimeBeCalculated(item.Code, podType, posSource))
                {
                    var anyChildDeliverEarly = item.Children.Recursive().Any(a => a.IsDeliverEarly);
                    if (!anyChildDeliverEarly)
                        response.ItemFilters.Add(item.Index, true);
                    else FilterNonDeliverEarlyItems(item.Children, response, canOriginalDressPrepTimeBeCalculated, podType, posSource);
                }
            }
        }
    }
}
