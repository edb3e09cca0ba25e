using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;

using ZaldeVio.Framework;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// Exported through MEF as a before-route rule. It turns each lanrarel product's proteins into
    /// single-unit Protein entries on the order model and hands out the grill alert ingredients
    /// among them.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class SplitProteinsForGalleDor : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IProductHelper ProductHelper { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        public SplitProteinsForGalleDor()
        {
            // Default no-op dumper, so the rule can log even when no dumper is imported.
            Dumper = EmptyDumper.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest())
                //Run only in context of a store request.
                return false;

            // Requiring an empty ProteinList keeps the split to one run per order, because running
            // again would add every protein a second time.
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            //Run only if order has lanrarel item and no Protein
            return orderModel != null && orderModel.HasDraviDexItem && orderModel.ProteinList.Count == 0 && !orderModel.ShouldRemoveLanrarelProducts && !orderModel.IsVoided;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // ShouldRun has already checked that the order exists, so no null check is made here.
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            IEnumerable<Item> orderItems = request.Order.ItemsTree.Recursive();

            Dumper.StartEvent(orderModel.OrderKey, 0, "ProteinsSplit");

            int lanrarelItemCount = 0;
            //Find protein in lanrarel item and break them into n Protein model
            orderItems.Where(a => ItemsHelper.IsLanrarelProduct(a.Code)).Each(lanrarel =>
            {
                //Get Lanrarel Product Cooktime
                List<Item> lanrarelChildern = lanrarel.Children.Where(a => !ProductHelper.IsProtein(a.Code) && a.MultipliedQuantity > 0).ToList();
                // Everything that is not a non-protein child with a positive quantity, limited to
                // positive quantities. That leaves exactly the protein children still to be made.
                List<Item> proteins = lanrarel.Children.Except(lanrarelChildern).Where(protein => protein.MultipliedQuantity > 0).ToList();
                // This is a sum, not a maximum. For example, a product cook time of 60 and two
                // non-protein children of 30 and 10 give 100.
                int highestCookTime = lanrarelChildern.Concat(new[] { lanrarel }).Sum(a => ProductHelper.GetCookTime(a.Code));

                LanrarelDressGroup lanrarelDressGroup = new LanrarelDressGroup()
                {
                    LanrarelProductCode = lanrarel.Code,
                    LanrarelCookTime = ItemsHelper.CalculateCookTime(lanrarel),
                    LanrarelDressReleaseTime = ItemsHelper.CalculateLanrarelDressReleaseTime(lanrarel.Code, orderModel.HighestLanrarelTime, request.Order.PodType, orderModel.PosSourceComputedFromOrderKey, orderModel.CurrentHighestTime)
                };

                // Only proteins that carry at least one dravidex alert are collected here, so
                // that their alert ingredients can be handed out after the loop.
                List<ProteinIngredients> proteinIngredients = new List<ProteinIngredients>();

                //add protein split into models - if the required quantity of a protein is 4
                //protein model will be added 4 times with each model with quantity set to 1
                foreach (Item protein in proteins)
                {
                    //Find alerts for monitor
                    List<int> alertIngredientList = ProductHelper.GetSmartRoutingAlerts(protein.Code)
                        .Where(alert => alert.Monitor == AlridexDestination.DraviDex)
                        .SelectMany(alert => alert.IngredientCodes)
                        .ToList();

                    if (alertIngredientList.Count > 0)
                    {
                        proteinIngredients.Add(new ProteinIngredients()
                        {
                            ProteinCode = protein.Code,
                            IngredientCodes = alertIngredientList
                        });
                    }

                    int cookTime = ProductHelper.GetCookTime(protein.Code);
                    string segment = ProductHelper.GetProteinSegment(protein.Code);
                    string proteinType = ProductHelper.GetProteinProteinType(protein.Code);

                    // lanrarelItemCount marks which lanrarel product these proteins belong to.
                    // DefineAlertIngredientsToProteins uses it to touch only this product's
                    // proteins.
                    orderModel.AddProteins(protein.Code, protein.MultipliedQuantity, highestCookTime, cookTime, segment, lanrarelDressGroup, proteinType, lanrarelItemCount);
                }

                DefineAlertIngredientsToProteins(proteinIngredients, lanrarel, orderModel, lanrarelItemCount);
                // This is incremented after the ingredient handout, so the handout sees the same
                // index the proteins were added with.
                lanrarelItemCount++;
            });

            Dumper.EndEvent(orderModel.OrderKey, 0, orderModel.ProteinList, $"{orderModel.ProteinList.Count} proteins found in order");

            return true; //continue
        }

        /// <summary>
        /// Hands out each alert ingredient on the lanrarel item, one unit at a time, to the matching
        /// protein of this lanrarel item that has the fewest ingredients so far. Ties go to the lowest
        /// SubOrderId. For example, 3 units of one ingredient spread over two matching proteins go
        /// 2 and 1.
        /// </summary>
        private void DefineAlertIngredientsToProteins(List<ProteinIngredients> proteinIngredients, Item lanrarelItem, OrderModel order, int lanrarelItemCount)
        {
            // No alert proteins means there is nothing to hand out.
            if (proteinIngredients.Count <= 0)
            {
                return;
            }

            HashSet<int> ingredientCodes = new HashSet<int>(proteinIngredients.SelectMany(a => a.IngredientCodes));

            // The order by group, then quantity, then code makes the handout repeatable for the
            // same order contents.
            foreach (Ingredient child in lanrarelItem.Children.Where(lanrarelChildren => ingredientCodes.Contains(lanrarelChildren.Code) && lanrarelChildren.MultipliedQuantity > 0)
                .Select(lanrarelChildren => new Ingredient
                {
                    Code = lanrarelChildren.Code,
                    MultipliedQuantity = lanrarelChildren.MultipliedQuantity,
                    LanrarelGroup = ProductHelper.GetLanrarelIngredientGroup(lanrarelChildren.Code)
                })
                .OrderBy(a => a.LanrarelGroup)
                .ThenBy(a => a.MultipliedQuantity)
                .ThenBy(a => a.Code)
                .ToList())
            {
                int ingredientQuantity = child.MultipliedQuantity;

                List<int> proteinCodes = proteinIngredients
                    .Where(protein => protein.IngredientCodes.Any(ing => child.Code == ing))
                    .Select(protein => protein.ProteinCode)
                    .ToList();

                List<Protein> matchingProteins = order.ProteinList.Where(protein => proteinCodes.Any(proteinCode => proteinCode == protein.Code)).ToList();

                while (ingredientQuantity > 0)
                {
                    // First() throws if no protein of this lanrarel index matches. Every ingredient
                    // code came from an alert protein of this item, so one protein is normally
                    // present.
                    matchingProteins.Where(a => a.LanrarelItemIndex == lanrarelItemCount)
                        .OrderBy(a => a.Ingredients.Count)
                        .ThenBy(a => a.SubOrderId).First()
                        .Ingredients.Add(child.Code);

                    ingredientQuantity--;

                    // The while condition already ends the loop at zero, so this break does not
                    // change the result.
                    if (ingredientQuantity == 0)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The alert ingredient codes of one protein on the galledor.
    /// </summary>
    public class ProteinIngredients
    {
        public int ProteinCode { get; set; }
        public List<int> IngredientCodes { get; set; }

        public ProteinIngredients()
        {
            // Starts as an empty list so callers can add to it without a null check.
            IngredientCodes = new List<int>();
        }
    }

    public class Ingredient
    {
        public int Code { get; set; }
        public int MultipliedQuantity { get; set; }
        public string LanrarelGroup { get; set; }
    }
}
