using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
	[Export(typeof (IBeforeRouteRule))]
	public class SendLanrarelOrderToLanrarelExpo : BeforeRouteRuleBase
	{
		public SendLanrarelOrderToLanrarelExpo()
		{
			Dumper = EmptyDumper.Instance;
		}

		[Import]
		public IModelRepository ModelRepository { get; set; }

		[Import]
		public Config Config { get; set; }

		[Import]
		public IDumper Dumper { get; set; }

		[Import]
		public IMonitorRequestHelper MonitorRequestHelper { get; set; }

		public override bool ShouldRun(BeforeRouteHookRequest request)
		{
			if (!request.IsStoreRequest() && !request.IsExpoRequest())
			{
				return false;
			}

			if (!MonitorRequestHelper.IsLanrarelExpoConfigured)
			{
				return false;
			}

			// Drive-thru orders reach the Lanrarel expo only when the config allows it.
			if (request.Order.PodType == PodType.DT && !Config.EnableDtOrdersOnLanrarelExpo.Value)
			{
				return false;
			}

			var order = ModelRepository.GetOrder(request.Order.OrderKey);
			return order != null && order.IsLanrarel;
		}

		public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
		{
			// A request whose destination is the Lanrarel expo itself is tagged with the Expo area.
			if (MonitorRequestHelper.IsLanrarelExpoRequest(request.Destination))
			{
				response.Parameters.SetLanrarelArea(LanrarelArea.Expo);
				return true;
			}

			if (request.IsExpoRequest())
			{
				// Other expo screens only show a Lanrarel order once it was routed there before or
				// holds a deliver-early item.
				var shouldDeliver = request.Parameters.IsAlreadyRoutedTo(request.Destination) 
					|| request.Order.Items.Any(a => a.IsDeliverEarly);
				if (!shouldDeliver)
				{
					response.Abort = true;
					return false;
				}

				response.Parameters.SetShowDeliverEarly(true);
				return true;
			}

			// For a store request the Lanrarel expo queue is added as a routed area.
			var lanrarelExpoQueue = Config.LanrarelExpoQueue.Value;
			response.RoutedAreas.Add(lanrarelExpoQueue);
			response.Log = $"Defined Lanrarel Expo Monitor: {lanrarelExpoQueue}";
			return true;
		}
	}
}
