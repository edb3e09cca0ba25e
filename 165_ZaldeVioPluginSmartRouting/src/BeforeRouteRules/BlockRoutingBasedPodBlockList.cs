/*
 * Aborts the first store routing of orders whose POD type appears in the PodBlockList config
 * section, except sales flagged as DiningCall or DriveThru. The section's POD names are parsed
 * into PodType values through a cached config, and unknown names are logged and skipped.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Extensions;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
	[Export(typeof (IBeforeRouteRule))]
	public class BlockRoutingBasedPodBlockList : BeforeRouteRuleBase
	{
		private readonly ILogger _logger;
		/// <summary>
		/// Holds the parsed block list; invalid entries never reach it, so it can be empty even
		/// when the section has elements.
		/// </summary>
		private readonly CachedConfig<List<PodType>> _podBlockList;

		[ImportingConstructor]
		public BlockRoutingBasedPodBlockList(Config config, ILogger logger = null)
		{
			// Without an injected logger, debug messages for bad POD names go to the empty logger.
			_logger = logger ?? EmptyLogger.Instance;
			_podBlockList = CachedConfig.ForListSection<ListSectionHolder<PodBlockList>, List<PodType>>(
				config.PodBlockList, cfg => cfg.Elements.Select(a => a.PodName.Value).Select(ParsePodType)
					.Where(a => a.HasValue).Select(a => a.Value).ToList());
		}

		/// <summary>
		/// Returns null instead of throwing, so one bad name in the list doesn't stop the other
		/// names from being used.
		/// </summary>
		private PodType? ParsePodType(string s)
		{
			try
			{
				return PodTypeExtension.FromName(s);
			}
			catch (KeyNotFoundException)
			{
				_logger.WriteDebug($"Ignoring invalid POD type in PodBlockList configuration: {s}");
				return null;
			}
		}

		public override bool ShouldRun(BeforeRouteHookRequest request)
		{
			// An empty block list keeps the rule from running at all, and an order already routed
			// once is never blocked afterwards.
			return request.IsStoreRequest() && !request.Parameters.IsAlreadyRouted() && _podBlockList.Value.Count > 0;
		}

		public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
		{
			if (!_podBlockList.Value.Contains(request.Order.PodType))
			{
				return true;
			}

			var status = request.Order.TrackSaleStatus;
			// Either flag alone exempts the order, even when its POD type is blocked.
			if (status.HasFlag(SaleStatus.DiningCall) || status.HasFlag(SaleStatus.DriveThru))
			{
				return true;
			}

			response.Abort = true;
			return false;
		}
	}
}
