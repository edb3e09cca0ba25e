/*
 * Item-level work for routing: filtering items against those already routed, computing cook,
 * static cook and dress-prep times, and release times for LANRAREL dress and global-serve cases.
 * It also walks item hierarchies, returning children, value meal or choice indexes and
 * deliver-early indexes. The time methods take a product code, POD type, POS source and current
 * highest time instead of a whole order.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Plugin.SmartRouting.Wrappers;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IItemsHelper
    {
        /// <summary>
        /// considerDeliverEarly defaults to false, so callers that leave it out get filtering
        /// without deliver-early handling.
        /// </summary>
        IEnumerable<Item> GetItemsForFiltering(IList<Item> items, IList<string> alreadyRoutedItems, bool considerDeliverEarly = false);
        int CalculateCookTime(Item item);
        int CalculateStaticCookTime(int productCode);
        /// <summary>
        /// The release time depends on the highest LANRAREL time, the POD, the POS source and the
        /// current highest time, so all of them must be taken from the same order.
        /// </summary>
        int CalculateLanrarelDressReleaseTime(int code, int highestLanrarelTime, PodType podType, string posSource, int currentHighestTime);
        bool CheckIfLanrarelDressCanBeRoutedBeforeProductionStart(int code, PodType podType, string posSource, int currentHighestTime);
        int CalculateRegularDressReleaseTimeForGlobalServe(int code, int highestLanrarelTime, PodType podType,
            string posSource, int currentHighestTime);
        /// <summary>
        /// items and parentQuantity both default to null, so a top-level call can pass only
        /// allItems.
        /// </summary>
        IList<Item> PreProcessItems(IList<Item> allItems, IList<Item> items = null, int? parentQuantity = null);
        bool HasLanrarel(Item item);
        bool HasRegularProduct(Item item);
        bool IsLanrarelProduct(int productCode);
        IEnumerable<int> GetValueMealOrChoiceWithAllChildrenFiltered(IList<Item> items, IEnumerable<int> itemFilters);
        IEnumerable<int> GetDeliveryEarlyRelatedIndexes(IList<Item> items);
        IEnumerable<Item> GetAllChildren(Item item);
        int GetDressPrepTime(int productCode, PodType podType, string posSource, int currentHighestTime);
        /// <summary>
        /// This overload also reports through the ref hasDtDrink flag, alongside the returned time;
        /// the other overload has no such output.
        /// </summary>
        int GetDressPrepTime(int productCode, PodType podType, string posSource, int currentHighestTime, ref bool hasDtDrink);
        bool CanOriginalDressPrepTimeBeCalculated(int productCode, PodType podType, string posSource);
    }
}
