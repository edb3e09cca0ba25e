/*
 * Returns the given before-route rules in sorted order. The result is an IEnumerable rather than
 * an array, so callers that iterate it more than once should not assume it is materialized.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Plugin.SmartRouting.Wrappers;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface ISortRulesHelper
    {
        IEnumerable<IBeforeRouteRule> SortRules(IBeforeRouteRule[] beforeRouteRules);
    }
}
