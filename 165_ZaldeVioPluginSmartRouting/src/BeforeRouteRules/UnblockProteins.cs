/*
 * Releases blocked proteins of a started order to the grill monitors once enough seconds have
 * passed since production start. ShouldRun passes only for store requests on started orders that
 * are not being reset and still have proteins that are neither started nor unblocked. Run compares
 * each such protein's UnblockTime with the elapsed seconds. It publishes one message per monitor
 * side listing the newly released scheduled keys, marks those proteins unblocked so they are not
 * sent again, and then publishes one refresh message per protein.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;

using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// A rule that unblocks the proteins from the grill monitor based on the elapsed time
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class UnblockProteins : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        /// <summary>
        /// This is not imported, so it stays on the system clock unless it is set directly, for
        /// example to a fixed clock.
        /// </summary>
        public IClock Clock { get; set; }

        public UnblockProteins()
        {
            Dumper = EmptyDumper.Instance;
            Clock = SystemClock.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest())
            {
                return false;
            }

            // No null check is made, so this assumes the order exists in the repository.
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            if (!orderModel.ProductionHasStarted)
            {
                return false;
            }

            //Reset request
            if (orderModel.ShouldResetLanrarel)
            {
                return false;
            }

            //execute rule until proteins don't have unblocked time
            return orderModel.ProteinList.Any(a => !a.HasStarted && !a.WasUnblocked);
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            // TotalSeconds is truncated to whole seconds. A start at 12:00:00.0 and a current time
            // of 12:00:09.8 give 9, so a protein with UnblockTime 10 waits for a later request.
            // .Value relies on ShouldRun having required ProductionHasStarted.
            int elapsedTime = (int)(Clock.UtcNow - orderModel.ProductionStartTime.Value).TotalSeconds;

            //Proteins that match the elapsedTime
            List<Protein> toUnblock = orderModel.ProteinList
                .Where(protein => !protein.HasStarted && !protein.WasUnblocked && protein.UnblockTime <= elapsedTime)
                .ToList();

            // When nothing is due yet, the rule still returns true and is checked again on the
            // next request.
            if (!toUnblock.Any())
                return true;

            //Group based on monitorSide
            toUnblock
                .GroupBy(protein => protein.MonitorSide)
                .Select(monitorSide =>
                    new DraviDexOrderMessage
                    {
                        MonitorSide = monitorSide.Key,
                        Message = new DraviDexOrder
                        {
                            OrderKey = orderModel.OrderKey,
                            UnblockedScheduleOrderKeys = monitorSide.Select(protein => $"{orderModel.OrderKey}_{protein.SubOrderId}").ToList(),
                            ScheduledOrderKey = null
                        }
                    }
                )
                .Each(message =>
                {
                    // Keys are built as order key, underscore, SubOrderId. For order 42 with
                    // proteins 1 and 3 on one side, the message lists "42_1" and "42_3", and
                    // ScheduledOrderKey is left null.
                    MessageHub.PublishAsync(message);
                });

            //Update Unblocked Flag
            toUnblock.Each(protein => protein.WasUnblocked = true);

            // After the grouped unblock messages, each protein also gets its own message with
            // ScheduledOrderKey set, wrapped in a TriggerRefresh dumper event.
            toUnblock.Each(protein =>
            {
                Dumper.StartEvent(orderModel.OrderKey, 0, "TriggerRefresh");

                MessageHub.PublishAsync(new DraviDexOrderMessage()
                {
                    MonitorSide = protein.MonitorSide,
                    Message = new DraviDexOrder()
                    {
                        OrderKey = orderModel.OrderKey,
                        ScheduledOrderKey = $"{orderModel.OrderKey}_{protein.SubOrderId}"
                    }
                });

                Dumper.EndEvent(orderModel.OrderKey, 0, null, $"Unblocked protein ID {protein.SubOrderId}");

            });

            return true; //continue
        }
    }
}
