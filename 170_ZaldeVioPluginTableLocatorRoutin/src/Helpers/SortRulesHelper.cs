/*
 * Puts the imported before-route rules into a fixed run order by listing their concrete types and
 * picking the one matching instance for each type; RoutingProcessor runs them in that order.
 */
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Plugin.TableLocatorRouting.BeforeRouteRules;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace ZaldeVio.Plugin.TableLocatorRouting.Helpers
{
    [Export(typeof(ISortRulesHelper))]
    public class SortRulesHelper : ISortRulesHelper
    {
        public IEnumerable<IBeforeRouteRule> SortRules(IBeforeRouteRule[] beforeRouteRules)
        {
            var ruleTypes = new List<Type>();

            // Order Matters, here! 
            ruleTypes.Add<RetrieveOrderDataFromStoreArea>();
            ruleTypes.Add<RemoveTableTagIdOnProductionArea>();
            ruleTypes.Add<TrackTableFromTagIdOnExpo>();

            // Single throws unless exactly one rule has each listed type, and rules of unlisted
            // types are left out; the query stays lazy until the caller enumerates it.
            return ruleTypes.Select(t => beforeRouteRules.Single(rule => rule.GetType() == t));
        }
    }

    public static class RulesListFluentApi
    {
        public static List<Type> Add<T>(this List<Type> ruleTypes) where T : IBeforeRouteRule
        {
            ruleTypes.Add(typeof(T));
            return ruleTypes;
        }
    }
}
