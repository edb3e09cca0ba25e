/*
 * Marks one protein of one or more orders as served. For each non-blank key it loads the order and
 * the protein the message names, then frees the monitor side that protein holds. It flags the
 * matching protein in the order's list as served and stores the order. When the message lists no
 * keys, the scheduled order key is used as the only key.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;

namespace ZaldeVio.Plugin.SmartRouting.LanrarelHandlers
{
	[Export(typeof(ILanrarelServeCommand))]
	public class LanrarelServeCommand : ILanrarelServeCommand
	{
		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public ILanrarelCommandsHelper LanrarelCommandsHelper { get; set; }

		[Import]
		public IModelRepository ModelRepository { get; set; }

		[Import]
		public IMonitorRoutingHelper MonitorRoutingHelper { get; set; }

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

                // Both helper lookups read from the message, so the current key is written into it
                // first.
                message.ScheduledOrderkey = key;
                Model.Order.OrderModel model;
                Model.Order.Protein protein;

                // The && means the protein lookup runs only once the order model is found.
                if (LanrarelCommandsHelper.TryGetOrderModel(message, out model) && LanrarelCommandsHelper.TryGetProteinId(message, model, out protein))
                {

                    MonitorRoutingHelper.RemoveMonitorSideToProtein(protein);
                    // The protein is matched by SubOrderId, so the first protein in the list with
                    // that id is the one flagged.
                    var proteinToRemove = model.ProteinList.FirstOrDefault(a => a.SubOrderId == protein.SubOrderId);
                    if (proteinToRemove != null)
                    {
                        proteinToRemove.Served = true;
                    }

                    // The order is stored even when no protein matched, and the store is not
                    // awaited.
                    this.ModelRepository.StoreOrderAsync(model);
                }
            }
        }
	}
}
