/*
 * Contract for a helper that receives the before-route rules and returns them in the order to
 * apply.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo;

namespace ZaldeVio.Plugin.TableLocatorRouting.Helpers
{
    public interface ISortRulesHelper
    {
        IEnumerable<IBeforeRouteRule> SortRules(IBeforeRouteRule[] beforeRouteRules);
    }
}
