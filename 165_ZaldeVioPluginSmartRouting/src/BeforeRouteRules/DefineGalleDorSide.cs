using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
	[Export(typeof (IBeforeRouteRule))]
	public class DefineGalleDorSide : BeforeRouteRuleBase
	{
		public DefineGalleDorSide()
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
		public IMonitorRoutingHelper MonitorRoutingHelper { get; set; }

		public override bool ShouldRun(BeforeRouteHookRequest request)
		{
			if (!request.IsStoreRequest())
			{
				return false;
			}

			var order = ModelRepository.GetOrder(request.Order.OrderKey);
			// A reset flag makes the rule run again even after the order reached the Dravidex.
			return  order != null && order.HasDraviDexItem 
				&& (!request.Parameters.IsAlreadyRoutedToDraviDex() || order.ShouldResetLanrarel);
		}

		public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
		{
			var order = ModelRepository.GetOrder(request.Order.OrderKey);

			if (order.ShouldResetLanrarel)
			{
				// Proteins keep their sides only while every one of those monitors is enabled, as
				// routing uses enabled monitors only. All() is true on an empty set, so when no
				// protein has a side yet the order keeps its state and nothing is reassigned.
				var allNotNullMonitorsSideHaveState = order.ProteinList.Where(p => p.MonitorSide != null)
					.Select(p => p.MonitorSide).Distinct()
					.All(monitorSide => MonitorRoutingHelper.GetMonitorState(monitorSide) == MonitorState.Enabled);

				if (allNotNullMonitorsSideHaveState)
				{
					return true;
				}

				// Old sides are cleared before reassignment so available monitors can be picked
				// again.
				order.ProteinList.ForEach(MonitorRoutingHelper.RemoveMonitorSideToProtein);
			}

			// The dump logs the protein list after sides are set.
			Dumper.StartEvent(order.OrderKey, 0, "MonitorSideDefinedForProteins");
			MonitorRoutingHelper.SetProteinsMonitorSide(order.ProteinList);
			Dumper.EndEvent(order.OrderKey, 0, order.ProteinList, log: "Monitor side defined for proteins");

			return true;
		}
	}
}
