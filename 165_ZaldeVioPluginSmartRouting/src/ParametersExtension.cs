namespace ZaldeVio.Plugin.SmartRouting
{
    using System;
    using System.Collections.Generic;

    using ZaldeVio.Framework;
    using ZaldeVio.Contracts.TalvoNo;

    /// <summary>
    /// Publsh/subscribe parameter access methods.
    /// </summary>
    public static class ParametersExtension
    {
        private static bool GetBool(this IDictionary<string, string> self, string key)
        {
            string val;
            // A missing key leaves val null, which reads as false.
            self.TryGetValue(key, out val);
            // Any stored text other than "true" or "false" (case-insensitive) makes bool.Parse
            // throw.
            return val != null && bool.Parse(val);
        }

        private static void SetBool(this IDictionary<string, string> self, string key, bool b)
        {
            // Lower-case literals are written so the stored text matches what GetBool and
            // bool.Parse accept.
            self[key] = b ? "true" : "false";
        }

        /// <summary>
        /// Gets whether the order has been elected by SmartRouting, to only stop it once.
        /// </summary>
        public static bool IsAlreadyRouted(this IDictionary<string, string> self)
        {
            return self.GetBool("SR_Routed");
        }

        /// <summary>
        /// Sets whether the order has been elected by SmartRouting, to only stop it once.
        /// </summary>
        public static void SetAlreadyRouted(this IDictionary<string, string> self, bool alreadyRouted)
        {
            self.SetBool("SR_Routed", alreadyRouted);
        }

        /// <summary>
        /// Gets whether the order has been elected to DraviDex by SmartRouting, to only stop it once.
        /// </summary>
        public static bool IsAlreadyRoutedToDraviDex(this IDictionary<string, string> self)
        {
            return self.GetBool("SR_DraviDexRouted");
        }

        /// <summary>
        /// Sets whether the order has been elected to DraviDex by SmartRouting, to only stop it once.
        /// </summary>
        public static void SetAlreadyRoutedToDraviDex(this IDictionary<string, string> self, bool alreadyRouted)
        {
            self.SetBool("SR_DraviDexRouted", alreadyRouted);
        }

        /// <summary>
        /// Gets whether the order was previously held on expo.
        /// </summary>
        public static bool WasHeldOnExpo(this IDictionary<string, string> self, string destination)
        {
            // The flag is kept per destination, so holding on one expo destination does not mark
            // the others.
            return self.GetBool("SR_ExpoHeld_{0}".Fmt(destination));
        }

        /// <summary>
        /// Sets whether the order was previously held on expo.
        /// </summary>
        public static void SetWasHeldOnExpo(this IDictionary<string, string> self, string destination, bool wasHeld)
        {
            self.SetBool("SR_ExpoHeld_{0}".Fmt(destination), wasHeld);
        }

        /// <summary>
        /// Gets whether the order has the "smart routing" POS setting enabled.
        /// </summary>
        public static bool IsAllowSmartRouting(this IDictionary<string, string> self)
        {
            return self.GetBool("allowSmartRouting");
        }

        /// <summary>
        /// Gets the production queue start time. Null if it hasn't started yet or isn't set.
        /// </summary>
        public static DateTime? GetProductionStartTime(this IDictionary<string, string> self)
        {
            string startTime;
            if (self.TryGetValue("SR_ProductionStartTime", out startTime))
            {
                // "0" is the marker for no start time; any other value must be a ToBinary long or
                // long.Parse throws.
                return (startTime == "0") ? null : (DateTime?)DateTime.FromBinary(long.Parse(startTime));
            }

            return null;
        }

        /// <summary>
        /// Sets the production queue start time. Null if it hasn't started yet.
        /// </summary>
        public static void SetProductionStartTime(this IDictionary<string, string> self, DateTime? productionStartTime)
        {
            // Stored as DateTime.ToBinary so the DateTimeKind survives the round trip through
            // text.
            self["SR_ProductionStartTime"] = productionStartTime == null ? "0" : productionStartTime.Value.ToBinary().ToString();
        }

        /// <summary>
        /// Gets start time of first highest-cook-time product.
        /// </summary>
        public static DateTime? GetFirstHighestCooktimeProteinStart(this IDictionary<string, string> self)
        {
            string firstProteinStartTimeStr;
            if (self.TryGetValue("FirstProteinStartTime", out firstProteinStartTimeStr))
            {
                long firstProteinStartTimeLong;
                // An unparsable value leaves the long at 0, so FromBinary(0) returns
                // DateTime.MinValue instead of throwing.
                long.TryParse(firstProteinStartTimeStr, out firstProteinStartTimeLong);
                // Compared as text, so only the exact string "0" means no start time.
                return string.Equals(firstProteinStartTimeStr, 0.ToString(), StringComparison.InvariantCultureIgnoreCase)
                           ? null
                           : (DateTime?)DateTime.FromBinary(firstProteinStartTimeLong);
            }

            return null;
        }

        /// <summary>
        /// Sets the timestamp of First Highest-Cooktime Protein.
        /// </summary>
        public static void SetFirstHighestCooktimeProteinStart(this IDictionary<string, string> self, DateTime? firstHighestCooktimeProteinStart)
        {
            self["FirstProteinStartTime"] = (firstHighestCooktimeProteinStart == null ? 0 : firstHighestCooktimeProteinStart.Value.ToBinary()).ToString();
        }

        /// <summary>
        /// Gets the subOrderId that was the last for the deliver early given destination.
        /// </summary>
        public static int GetDeliverEarlySubOrderId(this IDictionary<string, string> self, string destination)
        {
            string subOrderIdStr;
            // A missing key reads as 0; a present but non-numeric value throws.
            return self.TryGetValue("SR_DeliverEarlyId_{0}".Fmt(destination), out subOrderIdStr)
                       ? int.Parse(subOrderIdStr)
                       : 0;
        }

        /// <summary>
        /// Sets the last parent sub-order destroyed by Deliver Early, on a given row of cells.
        /// </summary>
        public static void SetDeliverEarlySubOrderId(this IDictionary<string, string> self, string destination, int subOrderId)
        {
            self["SR_DeliverEarlyId_{0}".Fmt(destination)] = subOrderId.ToString();
        }

        /// <summary>
        /// Gets the last sub order id in the sub-order.
        /// </summary>
        public static int GetLastSubOrderId(this IDictionary<string, string> self)
        {
            string subOrderIdStr;
            // 0 is returned when nothing has been stored yet.
            return self.TryGetValue("SR_LastSubOrderId", out subOrderIdStr) ? int.Parse(subOrderIdStr) : 0;
        }

        /// <summary>
        /// Sets the last sub order id in the sub-order.
        /// </summary>
        public static void SetLastSubOrderId(this IDictionary<string, string> self, int subOrderId)
        {
            self["SR_LastSubOrderId"] = subOrderId.ToString();
        }
        /// <summary>
        /// Gets the last deliver early quantity given a destination
        /// </summary>
        public static int GetDeliverEarlyQty(this IDictionary<string, string> self, string destination)
        {
            string qtyStr;
            return self.TryGetValue("SR_DeliverEarlyQty_{0}".Fmt(destination), out qtyStr) ? int.Parse(qtyStr) : 0;
        }

        /// <summary>
        /// Sets the last deliver early quantity given a destination
        /// </summary>
        public static void SetDeliverEarlyQty(this IDictionary<string, string> self, string destination, int qty)
        {
            self["SR_DeliverEarlyQty_{0}".Fmt(destination)] = qty.ToString();
        }
        /// <summary>
        /// Gets the id of the sub-order that should be voided, usually because of Lanrarel Quick-Serve Controller.
        /// </summary>
        public static int GetSubOrderIdToBeVoided(this IDictionary<string, string> self)
        {
            string subOrderIdStr;
            return self.TryGetValue("SR_SubOrderIdToBeVoided", out subOrderIdStr) ? int.Parse(subOrderIdStr) : 0;
        }

        /// <summary>
        /// Sets the id of the sub order that should be voided, usually because of Lanrarel Quick-Serve Controller.
        /// </summary>
        public static void SetSubOrderIdToBeVoided(this IDictionary<string, string> self, int subOrderId)
        {
            self["SR_SubOrderIdToBeVoided"] = subOrderId.ToString();
        }

        /// <summary>
        /// Gets the Lanrarel's Sub-Order designated to bring products of a given cook time or release time.
        /// -1 if none.
        /// </summary>
        public static int GetLanrarelDressSubOrderId(this IDictionary<string, string> self, int cookTime, int releaseTime, int productCode)
        {
            // The key combines all three values, e.g. cook time 90, release time 30 and product 12
            // give "SR_LanrarelDressSubOrderId_90_30_12".
            var key = "SR_LanrarelDressSubOrderId_{0}_{1}_{2}".Fmt(cookTime, releaseTime, productCode);
            string subOrderIdString;
            if (!self.TryGetValue(key, out subOrderIdString))
            {
                // -1, not 0, means no sub-order is assigned for this group.
                return -1;
            }

            return int.Parse(subOrderIdString);
        }

        /// <summary>
        /// Gets the cook/release/type group for the given Lanrarel Dress sub-order id.
        /// </summary>
        public static bool GetLanrarelDressGroupForSubOrderId(
            this IDictionary<string, string> self, int subOrderId, out int cookTime, out int releaseTime, out int productCode)
        {
            var key = "SR_LanrarelDressGroupForSubOrderId_{0}".Fmt(subOrderId);
            string group;
            if (self.TryGetValue(key, out group))
            {
                // Expects the "cook,release,product" text written by SetLanrarelDressSubOrderId; fewer
                // than three parts throws.
                var idxs = group.Split(',');
                cookTime = int.Parse(idxs[0]);
                releaseTime = int.Parse(idxs[1]);
                productCode = int.Parse(idxs[2]);
                return true;
            }

            // Out parameters must be assigned on every path, so a missing group reads as zeros and
            // returns false.
            cookTime = 0;
            releaseTime = 0;
            productCode = 0;
            return false;
        }

        /// <summary>
        /// Sets the Lanrarel's Sub-Order designated to bring products of a given cook time.
        /// </summary>
        public static void SetLanrarelDressSubOrderId(this IDictionary<string, string> self, int cooktime, int releaseTime, int productCode, int subOrderId)
        {
            var key = "SR_LanrarelDressSubOrderId_{0}_{1}_{2}".Fmt(cooktime, releaseTime, productCode);
            self[key] = subOrderId.ToString();

            // We also keep the opposite relationship because we needed it later.
            key = "SR_LanrarelDressGroupForSubOrderId_{0}".Fmt(subOrderId);
            // The reverse mapping is overwritten per sub-order id, so reassigning a sub-order to
            // another group leaves the old forward key in place.
            self[key] = "{0},{1},{2}".Fmt(cooktime, releaseTime, productCode);
        }

        /// <summary>
        /// Sets whether the order has been elected by SmartRouting, to only stop it once.
        /// </summary>
        public static void SetAlreadyRoutedTo(this IDictionary<string, string> self, string queue, bool alreadyRouted)
        {
            self.SetBool("SR_Routed_{0}".Fmt(queue), alreadyRouted);
        }

        /// <summary>
        /// Gets whether the order has been elected by SmartRouting, to only stop it once.
        /// </summary>
        public static bool IsAlreadyRoutedTo(this IDictionary<string, string> self, string queue)
        {
            return self.GetBool("SR_Routed_{0}".Fmt(queue));
        }

        /// <summary>
        /// Sets whether the sub-order has been elected by SmartRouting, to only stop it once.
        /// </summary>
        public static void SetSubOrderAlreadyRoutedTo(
            this IDictionary<string, string> self, int subOrderId, string queue, bool alreadyRouted)
        {
            // Keyed by both sub-order and queue, so each sub-order carries its own flag per queue.
            self.SetBool("SR_SubOrder_{0}_RoutedTo_{1}".Fmt(subOrderId, queue), alreadyRouted);
        }

        /// <summary>
        /// Gets whether the sub-order has been elected by SmartRouting, to only stop it once.
        /// </summary>
        public static bool IsSubOrderAlreadyRoutedTo(this IDictionary<string, string> self, int subOrderId, string queue)
        {
            return self.GetBool("SR_SubOrder_{0}_RoutedTo_{1}".Fmt(subOrderId, queue));
        }

        /// <summary>
        /// Sets whether the order was elected by SmartRouting to wait in all Lanrarel areas.
        /// </summary>
        public static void SetWasLanrarelStopped(this IDictionary<string, string> self, bool wasLanrarelStopped)
        {
            self.SetBool("SR_LanrarelStopped", wasLanrarelStopped);
        }

        /// <summary>
        /// Gets whether the order was elected by SmartRouting to wait in all Lanrarel areas.
        /// </summary>
        public static bool? WasLanrarelStopped(this IDictionary<string, string> self)
        {
            string val;
            self.TryGetValue("SR_LanrarelStopped", out val);
            // Null means the flag was never written, which differs from an explicit false.
            return val == null ? default(bool?) : bool.Parse(val);
        }

        /// <summary>
        /// Gets whether the order contains products that are to be routed to UHC.
        /// </summary>
        public static bool? GetHasUhcProducts(this IDictionary<string, string> self)
        {
            string val;
            self.TryGetValue("SR_HasUhcProducts", out val);
            // Tri-state: null means not yet evaluated, so callers can tell unknown apart from
            // false.
            return val == null ? default(bool?) : bool.Parse(val);
        }

        /// <summary>
        /// Sets whether the order contains products that are to be routed to UHC.
        /// </summary>
        public static void SetHasUhcProducts(this IDictionary<string, string> self, bool hasUhcProducts)
        {
            self["SR_HasUhcProducts"] = hasUhcProducts ? "true" : "false";
        }

        /// <summary>
        /// Gets whether the order is a deliver early with a deli cell destination.
        /// </summary>
        public static bool IsDeliverEarlyCell(this IDictionary<string, string> self)
        {
            return self.GetBool("IsDeliverEarlyCell");
        }

        /// <summary>
        /// Sets whether the order is a deliver early with a deli cell destination.
        /// </summary>
        public static void SetDeliverEarlyCell(this IDictionary<string, string> self, bool deliverEarlyCell)
        {
            self.SetBool("IsDeliverEarlyCell", deliverEarlyCell);
        }

        /// <summary>
        /// Gets whether the order is a deliver early with a deli cell destination.
        /// </summary>
        public static bool IsDeliverEarlyCellOnQueue(this IDictionary<string, string> self, string destination)
        {
            return self.GetBool("SR_IsDeliverEarlyCell_{0}".Fmt(destination));
        }

        /// <summary>
        /// Sets whether the order is a deliver early with a deli cell destination.
        /// </summary>
        public static void SetDeliverEarlyCellOnQueue(this IDictionary<string, string> self, string destination, bool deliverEarlyCell)
        {
            self.SetBool("SR_IsDeliverEarlyCell_{0}".Fmt(destination), deliverEarlyCell);
        }

        /// <summary>Gets whether the task's ui should show a deliver-early corner.</summary>
        public static bool IsShowDeliverEarly(this IDictionary<string, string> self)
        {
            return self.GetBool("ShowDeliverEarly");
        }

        /// <summary>Sets whether the task's ui should show a deliver-early corner.</summary>
        public static void SetShowDeliverEarly(this IDictionary<string, string> self, bool b)
        {
            self.SetBool("ShowDeliverEarly", b);
        }
        
        /// <summary>Gets whether the order/task is sent to expo directly</summary>
        public static bool IsOrderReady(this IDictionary<string, string> self)
        {
            return self.GetBool("OrderReady");
        }

        /// <summary>Sets whether the order/task is sent to expo directly</summary>
        public static void SetOrderReady(this IDictionary<string, string> self, bool b)
        {
            self.SetBool("OrderReady", b);
        }

        /// <summary>
        /// Gets whether the order/task is LANRAREL (congee, dumplings, fried rice, noodles) 
        /// </summary>
        public static LanrarelArea GetLanrarelArea(this IDictionary<string, string> self)
        {
            string val;
            self.TryGetValue("LanrarelArea", out val );
            // An absent value reads as NonLanrarel; the stored number is cast without checking that it
            // names a defined LanrarelArea.
            return val == null ? LanrarelArea.NonLanrarel : (LanrarelArea)int.Parse(val);
        }

        /// <summary>
        /// Sets whether the order/task is LANRAREL (congee, dumplings, fried rice, noodles) 
        /// </summary>
        public static void SetLanrarelArea(this IDictionary<string, string> self, LanrarelArea area)
        {
            // Stored as the enum's integer value, so renumbering LanrarelArea changes how existing
            // orders read back.
            self["LanrarelArea"] = ((int)area).ToString();
        }

        /// <summary>
        /// Gets the order sub-id to show beside the Table Number in LanrarelArea
        /// </summary>
        public static string GetTableTagIdDisplay(this IDictionary<string, string> self)
        {
            string val;
            self.TryGetValue("TableTagIdDisplay", out val);
            return val;
        }

        /// <summary>
        /// Sets the order sub-id to show beside the Table Number in LanrarelArea
        /// </summary>
        public static void SetTableTagIdDisplay(this IDictionary<string, string> self, string tableTagId)
        {
            self["TableTagIdDisplay"] = tableTagId;
        }

        /// <summary>Gets the dravidex side service mode.</summary>
        public static string GetDraviDexSide(this IDictionary<string, string> self)
        {
            string val;
            self.TryGetValue("DraviDexSide", out val);
            return val;
        }

        /// <summary>Sets the dravidex side service mode.</summary>
        public static void SetDraviDexSide(this IDictionary<string, string> self, string draviDexSide)
        {
            self["DraviDexSide"] = draviDexSide;
        }

        /// <summary>Gets whether the task should be hidden on the order board. It's used to show HeldPartial status on the previous row.</summary>
        public static bool IsHideOnOrb(this IDictionary<string, string> self)
        {
            return self.GetBool("HideOnOrb");
        }

        /// <summary>Sets whether the task should be hidden on the order board. It's used to show HeldPartial status on the previous row.</summary>
        public static void SetHideOnOrb(this IDictionary<string, string> self, bool b)
        {
            self.SetBool("HideOnOrb", b);
        }

        /// <summary>Sets whether the sub-order is waiting for a Deliver Early decision on a partial reset scenario.</summary>
        public static void SetWasResetOn(this IDictionary<string, string> self, string queue, int subOrderId, bool b)
        {
            // The key combines queue and sub-order, e.g. queue "A" and sub-order 3 give
            // "SR_ResetOn_A_3".
            self.SetBool("SR_ResetOn_{0}_{1}".Fmt(queue, subOrderId), b);
        }

        /// <summary>Gets whether the sub-order is waiting for a Deliver Early decision on a partial reset scenario.</summary>
        public static bool WasResetOn(this IDictionary<string, string> self, string queue, int subOrderId)
        {
            return self.GetBool("SR_ResetOn_{0}_{1}".Fmt(queue, subOrderId));
        }

        /// <summary>Sets the amount of completed tasks found during the Lanrarel Quick Serve partial reset.</summary>
        public static void SetLanrarelResetQty(this IDictionary<string, string> self, int resetQty)
        {
            self["SR_LanrarelResetQty"] = resetQty.ToString();
        }

        /// <summary>Gets the amount of completed tasks found during the Lanrarel Quick Serve partial reset.</summary>
        public static int GetLanrarelResetQty(this IDictionary<string, string> self)
        {
            string resetQty;
            return self.TryGetValue("SR_LanrarelResetQty", out resetQty) ? int.Parse(resetQty) : 0;
        }

        public static void SetCreateSubOrderFromRoutedItems(this IDictionary<string, string> self, bool b)
        {
            self.SetBool("CreateSubOrderFromRoutedItems", b);
        }

        public static bool IsCreateSubOrderFromRoutedItems(this IDictionary<string, string> self)
        {
            return self.GetBool("CreateSubOrderFromRoutedItems");
        }

        public static bool? GetShouldUseSmartRouting(this IDictionary<string, string> self)
        {
            string val;
            self.TryGetValue("SR_ShouldUseSmartRouting", out val);
            // Null means no decision has been stored yet for this order.
            return val == null ? default(bool?) : bool.Parse(val);
        }

        public static void SetShouldUseSmartRouting(this IDictionary<string, string> self, bool shouldRoute)
        {
            self["SR_ShouldUseSmartRouting"] = shouldRoute ? "true" : "false";
        }

        public static string GetAlreadyRoutedItemsTo(this IDictionary<string, string> self, int subOrderId, string queue)
        {
            string devicesStr;
            self.TryGetValue("SR_AlreadyRoutedItemsTo_{0}_{1}".Fmt(subOrderId, queue), out devicesStr);
            // Absent entries read as an empty string, never null.
            return devicesStr ?? string.Empty;
        }

        public static void SetAlreadyRoutedItemsTo(
            this IDictionary<string, string> self, int subOrderId, string queue, string items)
        {
            self["SR_AlreadyRoutedItemsTo_{0}_{1}".Fmt(subOrderId, queue)] = items;
        }

        /// <summary>
        /// Gets the GlobalServeOriginatorData
        /// </summary>
        public static GlobalServeOriginatorData GetGlobalServeOriginatorData(this IDictionary<string, string> self)
        {
            string value;
            self.TryGetValue("globalServeOriginatorData", out value);
            // Blank or whitespace-only text is treated as no data rather than parsed.
            return string.IsNullOrWhiteSpace(value) ? null : ParamsHelper.GetGlobalServeOriginatorData(value);
        }

        /// <summary>
        /// Sets whether the task is part of a LANRAREL check (congee, dumplings, fried rice, noodles)
        /// </summary>
        public static void SetIsLanrarelOrder(this IDictionary<string, string> self, bool isLanrarelOrder)
        {
            // bool.ToString writes "True"/"False" with capitals, unlike the lower-case text
            // SetBool writes.
            self["isLanrarelOrder"] = isLanrarelOrder.ToString();
        }


        public static string GetTableServiceMode(this IDictionary<string, string> self)
        {
            string tableServiceMode;
            self.TryGetValue("tableServiceMode", out tableServiceMode);
            return tableServiceMode;
        }

        public static string GetIsLanrarelOrder(this IDictionary<string, string> self)
        {
            string isLanrarelOrder;
            self.TryGetValue("isLanrarelOrder", out isLanrarelOrder);
            // Returns the raw stored text, or an empty string when absent.
            return isLanrarelOrder ?? string.Empty;
        }

        /// <summary>
        /// Disables smart routing for the order.
        /// </summary>
        public static void SetDisableSmartRouting(this IDictionary<string, string> self)
        {
            self.SetBool("DisableSmartRouting", true);
        }

        public static void SetEnableSmartRouting(this IDictionary<string, string> self)
        {
            self.SetBool("DisableSmartRouting", false);
        }

        public static bool IsEnableSmartRouting(this IDictionary<string, string> self)
        {
            string disable;
            self.TryGetValue("DisableSmartRouting", out disable);
            bool result;
            // TryParse leaves result false on a missing or invalid value, so routing counts as
            // enabled unless a valid "true" is stored.
            bool.TryParse(disable, out result);
            return !result;
        }
    }
}
