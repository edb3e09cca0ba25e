/*
 * Shared string keys for order and response parameters. Changing a value changes the key itself,
 * so existing entries under the old string are no longer found. Values containing {0} or {1} are
 * templates that must go through string.Format before use, so one constant yields a distinct key
 * per argument.
 */
namespace ZaldeVio.Plugin.SmartRouting
{
    public static class Params
    {
        /// <summary>
        /// This is the plain flag; AlreadyRoutedTo is the per-argument template, producing keys
        /// such as "SR_Routed_X".
        /// </summary>
        public const string AlreadyRouted = "SR_Routed";
        public const string AlreadyRoutedToDraviDex = "SR_DraviDexRouted";
        /// <summary>
        /// One argument: string.Format(WasHelOnExpo, "A") gives "SR_ExpoHeld_A".
        /// </summary>
        public const string WasHelOnExpo = "SR_ExpoHeld_{0}";
        /// <summary>
        /// Several keys, such as this one, lack the SR_ prefix, so a search for SR_ keys will not
        /// find them.
        /// </summary>
        public const string AllowSmartRouting = "allowSmartRouting";
        public const string ProductionStartTime = "SR_ProductionStartTime";
        public const string AlreadyRoutedToProductionArea = "SR_RoutedProductionArea";
        public const string AlreadyRoutedTo = "SR_Routed_{0}";
        public const string DeliverEarlyId = "SR_DeliverEarlyId_{0}";
        public const string LastSubOrderId = "SR_LastSubOrderId";
        public const string WasLanrarelStopped = "SR_LanrarelStopped";
        public const string HasUhcProducts = "SR_HasUhcProducts";
        public const string ShouldUseSmartRouting = "SR_ShouldUseSmartRouting";
        public const string DeliverEarlyCell = "IsDeliverEarlyCell";
        public const string DeliverEarlyCellOnQueue = "SR_IsDeliverEarlyCell_{0}";
        public const string ShowDeliverEarly = "ShowDeliverEarly";
        public const string OrderReady = "OrderReady";
        public const string LanrarelArea = "LanrarelArea";
        public const string TableTagIdDisplay = "TableTagIdDisplay";
        public const string DraviDexSide = "DraviDexSide";
        public const string HideOnOrb = "HideOnOrb";
        /// <summary>
        /// Two arguments: string.Format(WasResetOn, "a", "b") gives "SR_ResetOn_a_b", so swapping
        /// the arguments yields a different key.
        /// </summary>
        public const string WasResetOn = "SR_ResetOn_{0}_{1}";
        public const string SubOrderIdToBeVoided = "SR_SubOrderIdToBeVoided";
        public const string CreateSubOrderFromRoutedItems = "CreateSubOrderFromRoutedItems";
        /// <summary>
        /// {0} lands after SubOrder and {1} after RoutedTo, so argument order decides the key.
        /// </summary>
        public const string SubOrderAlreadyRoutedTo = "SR_SubOrder_{0}_RoutedTo_{1}";
        public const string DeliverEarlyQty = "SR_DeliverEarlyQty_{0}";
        /// <summary>
        /// Also a two-argument template; formatting it with only one argument throws a
        /// FormatException.
        /// </summary>
        public const string AlreadyRoutedItemsTo = "SR_AlreadyRoutedItemsTo_{0}_{1}";
        public const string GlobalServeOriginatorData = "globalServeOriginatorData";
        public const string LanrarelResetQty = "SR_LanrarelResetQty";
        public const string TableServiceMode = "tableServiceMode";
        public const string IsLanrarelOrder = "isLanrarelOrder";
        public const string FirstHighestCooktimeProteinStart = "FirstProteinStartTime";
        public const string DisableSmartRouting = "DisableSmartRouting";
    }
}
