/*
 * Resets one or more orders so their proteins are worked again. For each non-blank key it loads
 * the order model and marks it for reset. It then clears the started, unblocked and served flags
 * on every protein and publishes a refresh message for the order. When the message lists no keys,
 * the scheduled order key is used as the only key. An order that is already marked for reset is
 * skipped unless one of its proteins has started since that reset.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.LanrarelHandlers
{
	[Export(typeof(ILanrarelResetCommand))]
	public class LanrarelResetCommand : ILanrarelResetCommand
	{
		[Import]
		public ILanrarelCommandsHelper LanrarelCommandsHelper { get; set; }

		[Import]
		public IMonitorRoutingHelper MonitorRoutingHelper { get; set; }

		[Import]
		public IMessageHub MessageHub { get; set; }


        public void Handle(DraviDexCommandMessage message)
        {
            if (message.ProteinKeys.IsNullOrEmpty())
            {
                // Without keys the command still acts on the single order named by the scheduled
                // key.
                message.ProteinKeys = new List<string>
                {
                    message.ScheduledOrderkey
                };
            }

            foreach (var key in message.ProteinKeys)
            {
                if (string.IsNullOrWhiteSpace(key))
                {
                    continue;
                }

                // TryGetOrderModel receives only the message, so each key is written into
                // ScheduledOrderkey before the lookup; after the loop the message holds the last
                // non-blank key.
                message.ScheduledOrderkey = key;
                OrderModel orderModel;
                if (LanrarelCommandsHelper.TryGetOrderModel(message, out orderModel))
                {
                    // Two reset commands in a row with no protein started in between raise
                    // LanrarelResetQty only once.
                    if (orderModel.ShouldResetLanrarel)
                    {
                        if (orderModel.ProteinList.All(a => !a.HasStarted))
                        {
                            continue;
                        }
                    }

                    orderModel.ShouldResetLanrarel = true;
                    orderModel.LanrarelResetQty++;
                    orderModel.GlobalServedOnGrillMonitor = false;
                    orderModel.LanrarelOrderReady = false;
                    orderModel.ProteinList.Where(protein => protein.Served)
                        .Each(protein =>
                        {
                            MonitorRoutingHelper.GetGalleDor()
                                .FirstOrDefault(a => a.Side == protein.MonitorSide);
                        });


                    // Every protein goes back to not started, not unblocked and not served.
                    orderModel.ProteinList.ForEach(a =>
                    {
                        a.HasStarted = false;
                        a.WasUnblocked = false;
                        a.Served = false;
                    });

                    // The refresh carries only the order key and store area, and it is not awaited
                    // before the next key is handled.
                    MessageHub.PublishAsync(new RefreshOrderMessage
                    {
                        OrderKey = orderModel.OrderKey,
                        StoreArea = orderModel.StoreArea
                    });
                }
            }
        }
	}
}
