/*
 * Marks an order as already routed when its POD type is on a configured blacklist. The constructor
 * turns the PodBlackList config section into a cached list of PodType values, and ShouldRun lets
 * the rule run only when that list has entries. Run returns true and leaves the response untouched
 * when the request parameters allow smart routing or the POD type is not listed. Otherwise it
 * clears Abort, sets the already-routed parameter and a log message, and returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class RouteOnTheFlyBasedOnPodBlackList : BeforeRouteRuleBase, IDisposable
    {
        private readonly ILogger _logger;

        public CachedConfig<List<PodType>> PodBlackList { get; set; }

        [ImportingConstructor]
        public RouteOnTheFlyBasedOnPodBlackList(Config config, ILogger logger = null)
        {
            _logger = logger ?? EmptyLogger.Instance;

            // Each configured name goes through ParsePodType, and unknown names become null and
            // are dropped, so a section with two names, one of them unknown, yields a one-element
            // list.
            PodBlackList = CachedConfig.ForListSection<ListSectionHolder<PodBlackList>, List<PodType>>(config.PodBlackList, cfg => cfg.Elements.Select(a => a.PodName.Value).Select(ParsePodType).Where(a => a.HasValue).Select(a => a.Value).ToList());
        }

        private PodType? ParsePodType(string s)
        {
            try
            {
                return s.FromName();
            }
            catch (KeyNotFoundException)
            {
                _logger.WriteDebug("Ignoring invalid POD type in PodBlackList configuration: " +
                                   s);
                return null;
            }
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            return PodBlackList.Value.Any();
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // This check comes first, so allowing smart routing overrides the blacklist.
            if (request.Parameters.IsAllowSmartRouting())
            {
                return true;
            }

            if (!PodBlackList.Value.Contains(request.Order.PodType))
            {
                return true;
            }

            response.Abort = false;

            response.Parameters.SetAlreadyRouted(true);
            response.Log = "Routing order on the fly due to POD Black list";
            return false;
        }

        public void Dispose()
        {
            PodBlackList.Dispose();
        }
    }
}
