/*
 * Prepares order items for routing and works out their timings, using product data from the
 * imported ProductHelper and bypass rules from the imported Config, both supplied through MEF.
 * PreProcessItems turns the flat list of items, ordered by Level, into a tree. Each node is a copy
 * of an item, carrying its multiplied quantity and a Children list that merges ordered sub-items
 * with the product composition. The cook-time, LANRAREL and regular-product checks and the
 * delivery-early index gathering walk that tree, so PreProcessItems must run before them.
 * GetItemsForFiltering and the dress prep and release-time methods work on the flat list or on
 * product codes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using Item = ZaldeVio.Contracts.TalvoNo.BeforeRoute.Item;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    [Export(typeof (IItemsHelper))]
    public class ItemsHelper : IItemsHelper
    {
        [Import]
        public IProductHelper ProductHelper { get; set; }
        
        [Import]
        public Config Config { get; set; }

        /// <summary>
        /// Yields the top-most eligible items of the flat list: Regular class, not delivery-early
        /// unless considerDeliverEarly is set, and with a code not in alreadyRoutedItems. After an
        /// item is yielded, its descendants are skipped. When an item is rejected, its descendants
        /// are still examined one by one.
        /// </summary>
        public IEnumerable<Item> GetItemsForFiltering(IList<Item> items, IList<string> alreadyRoutedItems,
            bool considerDeliverEarly = false)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if(ProductHelper.GetProductClass(item.Code) != ProductDbClass.Regular
                   || (item.IsDeliverEarly && considerDeliverEarly == false)
                   || alreadyRoutedItems.Contains(item.Code.ToString()))
                    continue;

                yield return item;

                // Advances i to the last descendant, so the outer i++ lands on the next item at
                // the same or a higher level. For Levels [0,1,1,0], yielding index 0 stops this
                // loop at i=2, and the outer loop continues at 3.
                for (; i < items.Count - 1; i++)
                {
                    if (items[i + 1].Level <= item.Level)
                        break;
                }

                item = null;
            }
        }

        /// <summary>
        /// Get the immediate child items of a Sub Assembly.
        /// </summary>
        /// <param name="items">The list of items.</param>
        /// <param name="index">The index of a Sub Assembly.</param>
        /// <returns>IEnumerable of immediate child items of the given Sub Assembly.</returns>
        private IEnumerable<Item> GetImmediateChildItems(IList<Item> items, int index)
        {
            // Returns nothing when index is outside the list. Composition items always have Index
            // -1, so they never get ordered children here.
            if (index < 0 || items.Count < index + 1)
                yield break;

            var firstItem = items[index];
            var levelOfChild = firstItem.Level + 1;
            for (var i = index + 1; i < items.Count; i++)
            {
                var level = items[i].Level;
                // Grandchildren and deeper items are passed over. The scan stops at the first item
                // whose Level is at or above the parent's Level, which is where the parent's
                // subtree ends.
                if (level == levelOfChild)
                {
                    yield return items[i];
                }
                else if (level < levelOfChild)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Builds synthetic child items from the product composition. Index -1 marks them as not
        /// coming from the order, and their multiplied quantity is scaled by the parent's.
        /// </summary>
        private IEnumerable<Item> GetItemComposition(Item item)
        {
            return ProductHelper.GetCompositionList(item.Code)
                .Select(comp => new Item
                {
                    Code = comp.Code,
                    Level = item.Level + 1,
                    Index = -1,
                    Quantity = comp.DefaultQuantity,
                    MultipliedQuantity = comp.DefaultQuantity * item.MultipliedQuantity
                });
        }

        /// <summary>
        /// Ordered children take precedence. A composition entry is added only while its code
        /// appears fewer times in the result than in the composition. With composition [A, A, B]
        /// and ordered children [A], the result is [A (ordered), A (composition), B].
        /// </summary>
        private IEnumerable<Item> GetChildItemsWithComposition(IList<Item> items, Item item)
        {
            var childItems = GetImmediateChildItems(items, item.Index).ToList();
            var itemComposition = GetItemComposition(item).ToList();

            var finalList = new List<Item>(childItems);
            foreach (var itemComp in itemComposition)
            {
                var occuranceInComposition =
                    itemComposition.Count(a => a.Code == itemComp.Code);

                var occuranceInFinalList =
                    finalList.Count(a => a.Code == itemComp.Code);

                if (occuranceInFinalList < occuranceInComposition)
                {
                    finalList.Add(itemComp);
                }
            }

            return finalList;
        }

        /// <summary>
        /// Adds the cook times of the item and its direct children, counting only those with a
        /// positive multiplied quantity. The item itself is skipped if its own quantity is 0.
        /// </summary>
        private int CalculateHierarchicalCookTime(Item item)
        {
            return new[] {item}.Concat(item.Children).Where(a => a.MultipliedQuantity > 0).Sum(a => ProductHelper.GetCookTime(a.Code));
        }

        public int CalculateCookTime(Item item)
        {
            // Here LANRAREL is decided by ProductHelper alone, without the static cook-time check
            // that IsLanrarelProduct in this class applies.
            if (ProductHelper.IsLanrarelProduct(item.Code))
            {
                var baseCost = CalculateBaseCookTime(item);
                // Only the slowest protein counts, not the sum of all proteins. The nullable cast
                // makes Max return null instead of throwing when there is no protein, and the null
                // becomes 0.
                var proteinCost = item.Children.Where(protein => ProductHelper.IsProtein(protein.Code))
                    .Max(protein => (int?) CalculateHierarchicalCookTime(protein)) ?? 0;

                return baseCost + proteinCost;
            }

            // A non-LANRAREL item takes its cook time from its first LANRAREL child only; other LANRAREL children
            // are ignored.
            var lanrarel = item.Children.FirstOrDefault(a => ProductHelper.IsLanrarelProduct(a.Code));
            return lanrarel == null ? 0 : CalculateCookTime(lanrarel);
        }

        public int CalculateStaticCookTime(int productCode)
        {
            // Static variant based only on product data: composition, comments and can-adds stand
            // in for the ordered children, and quantities are ignored. For a product with cook
            // time 5, non-protein sub-products of 2 and 3, and proteins of 4 and 6, the result is
            // 5+5+6=16.
            var subProducts = ProductHelper.GetCompositionList(productCode)
                .Concat(ProductHelper.GetCommentList(productCode))
                .Concat(ProductHelper.GetCanAddsList(productCode));

            var baseCookTime = CalculateStaticBaseCookTime(productCode);
            var proteinCookTime = subProducts.Where(protein => ProductHelper.IsProtein(protein.Code))
                .Select(protein => ProductHelper.GetCookTime(protein.Code))
                .DefaultIfEmpty(0)
                .Max();

            return baseCookTime + proteinCookTime;
        }
        
        public int CalculateLanrarelDressReleaseTime(int code, int highestLanrarelTime, PodType podType, string posSource, int currentHighestTime)
        {
            var timeToSubtract = GetDressPrepTime(code, podType, posSource, currentHighestTime);

            // If there is no positive prep time, the release time is 0, meaning release
            // immediately. The global-serve variant instead returns highestLanrarelTime.
            if(timeToSubtract > 0)
                return Math.Max(0, highestLanrarelTime - timeToSubtract);

            return 0;
        }

        public bool CheckIfLanrarelDressCanBeRoutedBeforeProductionStart(int code, PodType podType, string posSource,
            int currentHighestTime)
        {
            // True only when the effective prep time is exactly 0. In the bypass case that
            // effective time is currentHighestTime.
            return GetDressPrepTime(code, podType, posSource, currentHighestTime) == 0;
        }

        public int CalculateRegularDressReleaseTimeForGlobalServe(int code, int highestLanrarelTime, PodType podType, string posSource, int currentHighestTime)
        {
            var timeToSubtract = GetDressPrepTime(code, podType, posSource, currentHighestTime);
            // A highestLanrarelTime of 10 with a prep time of 4 gives 6. Any result below 0 is clamped
            // to 0.
            return timeToSubtract <= 0 ? highestLanrarelTime : Math.Max(0, highestLanrarelTime - timeToSubtract);
        }

        /// <summary>
        /// Proteins are left out because CalculateCookTime adds only the slowest protein on top of
        /// this base. Children with a quantity of 0 do not count.
        /// </summary>
        private int CalculateBaseCookTime(Item lanrarel)
        {
            var toppings = lanrarel.Children.Where(a => ProductHelper.IsProtein(a.Code) == false && a.MultipliedQuantity > 0)
                .Sum(a => ProductHelper.GetCookTime(a.Code));

            return ProductHelper.GetCookTime(lanrarel.Code) + toppings;
        }

        private int CalculateStaticBaseCookTime(int productCode)
        {
            var cookTime = ProductHelper.GetCompositionList(productCode)
                .Concat(ProductHelper.GetCommentList(productCode))
                .Concat(ProductHelper.GetCanAddsList(productCode))
                .Where(a => ProductHelper.IsProtein(a.Code) == false)
                .Sum(a => ProductHelper.GetCookTime(a.Code));

            return ProductHelper.GetCookTime(productCode) + cookTime;
        }

        /// <summary>
        /// Recursive: the top call takes the Level 0 items, and each child list is processed with
        /// the parent's multiplied quantity. Every node in the result is a new Item. Children are
        /// found by treating item.Index as the item's position in allItems.
        /// </summary>
        public IList<Item> PreProcessItems(IList<Item> allItems, IList<Item> items = null, int? parentQuantity = null)
        {
            var preProcessItems = new List<Item>();
            if (items == null)
                items = allItems.Where(a => a.Level == 0).ToList();

            foreach (var i in items)
            {
                #region assigning of items
                var item = new Item
                {
                    Code = i.Code,
                    Index = i.Index,
                    Level = i.Level,
                    Quantity = i.Quantity,
                    IsDeliverEarly = i.IsDeliverEarly
                };
                #endregion

                // Negative quantities become 0, which turns off the item and all its descendants,
                // because every later check requires MultipliedQuantity > 0.
                var quantity = Math.Max(0, item.Quantity);
                // A null parentQuantity makes the product null, so top-level items keep their own
                // quantity. A parent with 2 and a child with 3 gives 6. The value is also written
                // back to the source item i.
                item.MultipliedQuantity = i.MultipliedQuantity = (parentQuantity * quantity) ?? quantity;
                // Called before recursing so that composition items get this item's multiplied
                // quantity. The recursion then replaces them with fresh copies.
                item.Children = GetChildItemsWithComposition(allItems, item).ToList();

                preProcessItems.Add(item);

                if (item.Children.Count > 0)
                    item.Children = PreProcessItems(allItems, item.Children, item.MultipliedQuantity);
            }

            return preProcessItems;
        }

        public bool HasLanrarel(Item item)
        {
            // The && binds first: the item counts when it is a LANRAREL with a positive quantity,
            // otherwise any descendant can match.
            return item.MultipliedQuantity > 0 && IsLanrarelProduct(item.Code) || item.Children.Any(HasLanrarel);
        }

        public bool HasRegularProduct(Item item)
        {
            // A LANRAREL item ends the search for its whole subtree, even if Regular products lie
            // below it.
            if (IsLanrarelProduct(item.Code))
                return false;

            if (ProductHelper.GetProductClass(item.Code) == ProductDbClass.Regular && item.MultipliedQuantity > 0)
                return true;

            return item.Children.Any(HasRegularProduct);
        }

        public bool IsLanrarelProduct(int productCode)
        {
            // A product flagged as LANRAREL whose static cook time is 0 is treated as non-LANRAREL
            // everywhere this method is used.
            return ProductHelper.IsLanrarelProduct(productCode) && CalculateStaticCookTime(productCode) > 0;
        }
        
        public IEnumerable<int> GetValueMealOrChoiceWithAllChildrenFiltered(IList<Item> items, IEnumerable<int> itemFilters)
        {
            // Selects value meals or choices whose ordered children (Index >= 0) all appear in
            // itemFilters. A node with only composition children always matches, because All on an
            // empty sequence is true.
            return items.Recursive()
                .Where(item => ProductHelper.IsValueMealOrChoice(item.Code))
                .Where(item => item.Children.Where(a => a.Index >= 0).All(a => itemFilters.Contains(a.Index)))
                .Select(valueMealOrChoice => valueMealOrChoice.Index);
        }

        public IEnumerable<int> GetDeliveryEarlyRelatedIndexes(IList<Item> items)
        {
            // GetAllChildren includes the delivery-early item itself, so its own index is gathered
            // together with those of its ordered descendants.
            var deliveryEarlyRelatedIndexes = items.Recursive()
                .Where(a => a.IsDeliverEarly)
                .SelectMany(GetAllChildren)
                .Where(a => a.Index >= 0)
                .Select(a => a.Index)
                .ToList();

            GetValueMealOrChoiceWithAllChildrenFiltered(items, deliveryEarlyRelatedIndexes)
                .Each(deliveryEarlyRelatedIndexes.Add);

            // Nested delivery-early items and the added value meals can repeat indexes, so
            // Distinct removes the duplicates.
            return deliveryEarlyRelatedIndexes.Distinct();
        }

        public IEnumerable<Item> GetAllChildren(Item item)
        {
            return new[] {item}.Concat(item.Children.Recursive());
        }

        public int GetDressPrepTime(int productCode, PodType podType, string posSource, int currentHighestTime)
        {
            return CanOriginalDressPrepTimeBeCalculated(productCode, podType, posSource) 
                       ? ProductHelper.GetDressPrepTime(productCode) 
                       : currentHighestTime;
        }

        /// <summary>
        /// hasDtDrink is only ever set to true, never reset, so the caller decides its starting
        /// value.
        /// </summary>
        public int GetDressPrepTime(int productCode, PodType podType, string posSource, int currentHighestTime, ref bool hasDtDrink)
        {
            if (CanOriginalDressPrepTimeBeCalculated(productCode, podType, posSource))
                return ProductHelper.GetDressPrepTime(productCode);
            
            hasDtDrink = true;
            return currentHighestTime;
        }
        
        /// <summary>
        /// When bypass pods are configured, they alone decide: a match turns off the configured
        /// prep time. The POS groups are checked only when no pods are configured; they match when
        /// an expo group name of a KS group containing posSource equals a bypass POS name. Either
        /// way, the configured time is still used unless the product's family group is in the
        /// bypass list.
        /// </summary>
        public bool CanOriginalDressPrepTimeBeCalculated(int productCode, PodType podType, string posSource)
        {
            var podDtGroup = Config.BypassReleaseTimerByPod.Select(a => a.PodName.Value.FromName()).ToList();

            var posDtGroup = Config.BypassReleaseTimerByPosGroups.Select(a => a.PosName.Value).ToList();
            var posDtGroupByExpoGroup = Config.KsGroups.Where(a => a.PosNames.Any(posName => posName.PosName.Value.Equals(posSource, StringComparison.InvariantCultureIgnoreCase)))
                .Select(a => a.ExpoGroupName.Value);

            // Despite the names, these flags are true when the lists have entries.
            var isPodDtGroupEmpty = podDtGroup.Any();
            var isPosDtGroupEmpty = posDtGroup.Any();
            
            return (isPodDtGroupEmpty  == false || podDtGroup.Contains(podType) == false)
                   && (isPodDtGroupEmpty || isPosDtGroupEmpty == false || posDtGroup.Intersect(posDtGroupByExpoGroup, StringComparer.InvariantCultureIgnoreCase).Any() == false)
                   || CanOriginalDressPrepTimeBeCalculatedBasedOnFamilyGroup(productCode);
        }
        
        private bool CanOriginalDressPrepTimeBeCalculatedBasedOnFamilyGroup(int productCode)
        {
            var familyGroups = Config.BypassReleaseTimerByFamilyGroups.Select(a => a.ProductFamilyName.Value);
            var productFamilyGroup = ProductHelper.GetFamilyGroup(productCode);
            
            // Family names are compared without regard to case. An empty bypass family list makes
            // this method always return true.
            if (familyGroups.Contains(productFamilyGroup, StringComparer.InvariantCultureIgnoreCase))
                return false;

            return true;
        }
    }
}
