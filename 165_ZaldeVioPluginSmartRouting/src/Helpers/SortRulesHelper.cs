/*
 * Puts the imported before-route rules into one fixed execution order. A list of rule types is
 * built with the fluent Add extension, and each type is then mapped to the single supplied rule
 * whose runtime type is exactly that type.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Plugin.SmartRouting.BeforeRouteRules;

    [Export(typeof(ISortRulesHelper))]
    public class SortRulesHelper : ISortRulesHelper
    {
        /// <summary>
        /// The returned sequence is lazy: each lookup runs only when it is enumerated, and again on
        /// every enumeration. Rules whose type is not listed are left out.
        /// </summary>
        public IEnumerable<IBeforeRouteRule> SortRules(IBeforeRouteRule[] beforeRouteRules)
        {
            // Specify the order of the rules by the order of the below list.
            var ruleTypes = new List<Type>()

                .Add<ClearConfigsAfterBusinessDayChanges>()
                .Add<UpdateLanrarelAlert>()
                .Add<BlockRoutingBasedPodBlockList>()
                .Add<RouteOnTheFlyBasedOnPodBlackList>()
                .Add<BlockRoutingBasedOnRouteOrders>()

                // after this, we know an order should be routed, so here's the place where to put any other types of routing
                .Add<ApplySmartRoutingForOrders>()

                .Add<CheckIfAnyOrderProductExist>()
                .Add<CancelLanrarelOrderVoided>()
                .Add<RetrieveOrderDataFromStoreArea>()

                .Add<StartOrderProduction>()
                .Add<BlockProductionOfNonStartedOrders>()
                .Add<RemoveTableTagIdOnProductionArea>()
                .Add<ModifyLanrarelStoppedOrder>()
                .Add<RouteLanrarelItemsToDressMonitor>()

                .Add<CheckIfGlobalServeIsAllowedForRegularOrder>()
                .Add<CheckIfGlobalServeIsAllowedForOrderWithStoppedLanrarel>()
                .Add<FilterRoutingOfLanrarelProductsToProductionArea>()
                .Add<FilterItemsBasedOnHighestTime>()
                .Add<BlockGlobalServeOnNonDeliverEarlyItems>()
                .Add<BlockGlobalServeWhenOrderIsNotReady>()

                .Add<SendUhcItemsToUhcAlertMonitor>()
                .Add<ModifyLanrarelResetOrder>()
                .Add<SplitProteinsForGalleDor>()
                .Add<DefineGalleDorSide>()
                .Add<ApplyProteinTimeAdjustments>()
                .Add<UnblockProteins>()
                .Add<SendLanrarelOrderToGalleDor>()
                .Add<SendRecallerIdToGalleDor>()
                .Add<SendLanrarelOrderToLanrarelExpo>()
                .Add<SetDtOrderReady>()
                .Add<AutoHoldOnExpo>()
                .Add<CreateDeliverEarlyCell>()
                .Add<ShowDraviDexedItemsOnExpo>()
                .Add<BlockRoutingOfVoidedOrdersOrItems>()

                .Add<SetLanrarelExpoOrdersIcon>()
                .Add<TrackTableFromTagIdOnExpo>()
                .Add<SetDraviDexSideOnMfy>()
                .Add<SetIsLanrarelOrderOnResponse>()
                .Add<HideLanrarelExpoOrderOnOrb>();

            // Single throws InvalidOperationException if a listed type has no matching rule or
            // more than one; subclasses do not match because GetType is compared for equality.
            return ruleTypes.Select(
                t => beforeRouteRules.Single(rule => rule.GetType() == t));
        }
    }

    /// <summary>
    /// Fluent helper that lets the ordered type list be written as a chain of Add calls.
    /// </summary>
    public static class RulesListFluentApi
    {
        /// <summary>
        /// Appends typeof(T) and returns the same list instance; the constraint restricts entries
        /// to IBeforeRouteRule types at compile time.
        /// </summary>
        public static List<Type> Add<T>(this List<Type> ruleTypes) where T : IBeforeRouteRule
        {
            ruleTypes.Add(typeof(T));
            return ruleTypes;
        }
    }
}
