/*
 * Stops one or more orders. For each non-blank key it frees the monitor side of every protein,
 * empties the protein list and stores the order. It then flags the order as stopped and ready and
 * publishes a refresh message. When the message lists no keys, the scheduled order key is used as
 * the only key. ShouldRemoveLanrarelProducts makes a repeated stop for the same order do nothing.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;

namespace ZaldeVio.Plugin.SmartRouting.LanrarelHandlers
{
	[Export(typeof(ILanrarelStopCommand))]
	public class LanrarelStopCommand : ILanrarelStopCommand
	{
		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public ILanrarelCommandsHelper LanrarelCommandsHelper { get; set; }

		[Import]
		public IModelRepository ModelRepository { get; set; }

		[Import]
		public IMonitorRoutingHelper MonitorRoutingHelper { get; set; }


		[Import]
		public IMessageHub MessageHub { get; set; }

        public void Handle(DraviDexCommandMessage message)
        {
            if (message.ProteinKeys.IsNullOrEmpty())
            {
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

                // TryGetOrderModel receives only the message, so the current key is written into
                // it first.
                message.ScheduledOrderkey = key;
                Model.Order.OrderModel model;
                if (LanrarelCommandsHelper.TryGetOrderModel(message, out model))
                {
                    // Once this flag is set, later stop commands for the same order skip all the
                    // work below.
                    if (!model.ShouldRemoveLanrarelProducts)
                    {
                        // Monitor sides are freed before the list is cleared, because afterwards
                        // no protein is left to free them from.
                        model.ProteinList.ForEach(a => MonitorRoutingHelper.RemoveMonitorSideToProtein(a));
                        model.ProteinList.Clear();
                        ModelRepository.StoreOrderAsync(model);

                        model.ShouldRemoveLanrarelProducts = true;
                        model.WasLanrarelStopped = true;
                        model.LanrarelOrderReady = true;

                        // Subscribers get only the order key and store area, and the publish is
                        // not awaited.
                        MessageHub.PublishAsync(new RefreshOrderMessage
                        {
                            OrderKey = model.OrderKey,
                            StoreArea = model.StoreArea
                        });
                    }
                }
            }
        }
	}
}
