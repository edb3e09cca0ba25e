/*
 * Turns JSON text carried inside XML elements into promotion and offer data. The constructor reads
 * a list of global promotion products, collects their ids and registers each one with the shared
 * GlobalPromotionData instance. GetPromotionSteps and GetOfferSteps read lists of active-mode
 * steps. For each step with size-selection XML, CreateStepProducts builds the step's meal
 * selections and size groups. A promotion step that names another step through CodesStep takes
 * that step's codes and sizes via CreateElementActiveMode.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.Common.Extensions;
using SYROTO.NewPOS.Common;
using System.Collections.ObjectModel;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Entities.OfferPromotionActiveMode;
using SYROTO.NewPOS.Entities.Products;

#endregion

namespace SYROTO.NewPOS.Events
{
    public class GlobalPromotionDataEventArgs
    {
        #region properties

        public List<int> PromotionIds { get; set; }
        /// <summary>
        /// The field is static, so every instance reads and writes one shared StepsCollection, and
        /// assigning it through any instance changes it for all.
        /// </summary>
        private static List<ActiveModeStepInformation.ActiveModeStep> _stepsCollection;
        public List<ActiveModeStepInformation.ActiveModeStep> StepsCollection
        {
            get { return GlobalPromotionDataEventArgs._stepsCollection; }
            set { GlobalPromotionDataEventArgs._stepsCollection = value; }
        }
        #endregion

        #region constructor

        /// <summary>
        /// A null element leaves PromotionIds null. If the JSON deserializes to null, PromotionIds
        /// is an empty list.
        /// </summary>
        public GlobalPromotionDataEventArgs(XElement element)
        {
            if (element == null)
                return;

            PromotionIds = new List<int>();
            var jsonObject = element.Value.ToObject<List<GlobalPromoProduct>>();

            if (jsonObject == null)
                return;
            
            foreach (var globalPromoProduct in jsonObject)
            {
                PromotionIds.Add(globalPromoProduct.PromotionId);

                // Registration goes to the process-wide GlobalPromotionData instance, so the
                // products outlive this event object.
                GlobalPromotionData.Instance.AddPromoProductInformation(new PromoProductInformation( globalPromoProduct),true);
            }
        }

        /// <summary>
        /// Returns an empty ActiveModeStepInformation when either element is null. XML errors while
        /// building a step are logged, and the loop goes on with that step only partly built.
        /// </summary>
        public static ActiveModeStepInformation GetPromotionSteps(XElement element, XElement promotionID)
        {
            if (element != null && promotionID != null)
            {
                var json = element.Value;
                var steps = json.ToObject<List<ActiveModeStepInformation.ActiveModeStep>>();
                foreach (var item in steps)
                {
                    // SizeSelectionProducts is an XML string, so Any() tests whether it has any
                    // characters. Steps with an empty string are not expanded.
                    if (item.SizeSelectionProducts.Any())
                    {
                        try
                    {
                        CreateStepProducts(item);
                    }
                        catch
                    {
                        LogHelper.Log.Error("Error to Parse the json promotion data", LogEventID.EventID.KioskMode_UE);
                    }
                    }

                    if (item.CodesStep.HasValue)
                    {
                        // CodesStep refers to another step by StepNumber, and no match makes
                        // CreateElementActiveMode a no-op. If the referenced step comes later in
                        // the list, CreateStepProducts has not yet rebuilt its SizeSelection, so
                        // the copy gets the deserialized value.
                        var currentItem = steps.FirstOrDefault(x => x.StepNumber == item.CodesStep);

                        try
                        {
                            CreateElementActiveMode(item, currentItem);
                        }
                        catch
                        {
                            LogHelper.Log.Error("Error to Parse the json promotion data", LogEventID.EventID.KioskMode_UE);
                        }
                    }

                }
                
                // The last argument is true here and false in GetOfferSteps, which marks the steps
                // as belonging to a promotion rather than an offer.
                return new ActiveModeStepInformation(steps, promotionID.Value, true);
            }
            return new ActiveModeStepInformation();
        }

        /// <summary>
        /// Copies ProductCodes and SizeSelection from the referenced step. It rebuilds
        /// PromoMealSelection from the referenced step's XML, with one entry per Sizes element, but
        /// StepInformation points back to stepItem rather than the source step.
        /// </summary>
        private static void CreateElementActiveMode(
            ActiveModeStepInformation.ActiveModeStep stepItem, 
            ActiveModeStepInformation.ActiveModeStep currentItem)
        {
            if (currentItem == null)
                return;

            stepItem.ProductCodes = currentItem.ProductCodes;

            // XDocument.Parse throws on malformed XML, and GetPromotionSteps catches and logs
            // that.
            var root = XDocument.Parse(currentItem.SizeSelectionProducts);
            stepItem.PromoMealSelection = new List<PromoMealSelectionInfo>();

            root.Descendants("Sizes").ToList().ForEach(x => stepItem.PromoMealSelection.Add(
                new PromoMealSelectionInfo()
                {
                    StepInformation = stepItem,
                    PromotionProductMealSelection =
                        new List<MealSelection>() { MealSelection.FromValueMeal(x) }
                }));

            stepItem.SizeSelection = currentItem.SizeSelection;

        }

        /// <summary>
        /// Works like GetPromotionSteps without CodesStep linking. offerBkp supplies fallback text
        /// for a matching offer that has no name yet.
        /// </summary>
        public static ActiveModeStepInformation GetOfferSteps(XElement element, XElement offerID, XElement offerBkp)
        {
            if (element != null && offerID != null)
            {
                var json = element.Value;
                var steps = json.ToObject<List<ActiveModeStepInformation.ActiveModeStep>>();
                foreach (var item in steps)
                {
                    if (item.SizeSelectionProducts.Any())
                    {
                        try
                        {
                            CreateStepProducts(item);
                        
                        }
                        catch
                        {
                            LogHelper.Log.Error("Error to Parse the json offer data", LogEventID.EventID.KioskMode_UE);
                        }
                    }
                }

                if (offerBkp != null)
                {
                    // Matches the first registered product whose OfferId string equals the offer
                    // id text; products without an OfferId are skipped.
                    var offer = GlobalPromotionData.Instance.GlobalPromoProductCollection.
                        FirstOrDefault(i => i.ProductData.OfferId!=null && i.ProductData.OfferId.Equals(offerID.Value));

                    // Text is filled in only while the name is empty, so later calls do not
                    // overwrite it. Positions missing from the '|' split become "-": for example,
                    // "Combo|Two items" gives Name "Combo", ShortDescription "Two items",
                    // LongDescription "-" and Type "-".
                    if (offer != null && string.IsNullOrEmpty(offer.ProductData.Name))
                    {
                        string[] offerInformation = offerBkp.Value.Split(new[] {'|'});
                        offer.ProductData.Name = (offerInformation.Length > 0) ? offerInformation[0] : "-";
                        offer.ProductData.ShortDescription = (offerInformation.Length > 1) ? offerInformation[1] : "-";
                        offer.ProductData.LongDescription = (offerInformation.Length > 2) ? offerInformation[2] : "-";
                        offer.ProductData.Type = (offerInformation.Length > 3) ? offerInformation[3] : "-";
                    }
                }
                return new ActiveModeStepInformation(steps, offerID.Value, false);
            }
            return new ActiveModeStepInformation();
        }


        /// <summary>
        /// Works in two passes over the step's XML. The first makes one PromoMealSelectionInfo per
        /// Sizes element. The second groups Product elements by their agrouppedSizes attribute and
        /// resolves each element to a product from the first pass by matching code.
        /// </summary>
        private static void CreateStepProducts( ActiveModeStepInformation.ActiveModeStep item)
        {
            item.PromoMealSelection = new List<PromoMealSelectionInfo>();
            var root = XDocument.Parse(item.SizeSelectionProducts);
            root.Descendants("Sizes").ToList().ForEach(x => item.PromoMealSelection.Add(
                                new PromoMealSelectionInfo()
                                {
                                    StepInformation = item,
                                    PromotionProductMealSelection =
                                        new List<MealSelection>() {MealSelection.FromValueMeal(x)}
                                }));

            // Product elements without the attribute all share the empty-string key, so several
            // ungrouped products end up together in one group.
            IEnumerable<IGrouping<string, XElement>> nodeGroups =
                root.Descendants("Sizes").Elements("Product").GroupBy(x => (x.Attribute("agrouppedSizes") != null ? x.Attribute("agrouppedSizes").Value : String.Empty));

            var containsItemsWithAuto = false;
            var productsByGroup = new List<MealSelection.Product>();
            foreach (var grouppZSize in nodeGroups)
            {
                
                var productsCollection = new ObservableCollection<MealSelection.Product>();
                var agrouppedSizesName = string.Empty;
                var agrouppedSizesImage = string.Empty;
                foreach (var itemSize in grouppZSize)
                {
                    if (item.PromoMealSelection != null)
                    {
                        // Finds the first meal selection whose first size product has the same
                        // Code as this element's code attribute. A missing code attribute throws,
                        // and the caller catches it.
                        var mealSelection = item.PromoMealSelection.FirstOrDefault(x =>
                        x.PromotionProductMealSelection.FirstOrDefault().SizeOptions.Products.Any() &&
                        (x.PromotionProductMealSelection.FirstOrDefault().SizeOptions.Products.FirstOrDefault().Code == itemSize.Attribute("code").Value));

                        if (mealSelection != null)
                        {
                            var product = mealSelection.PromotionProductMealSelection.FirstOrDefault().SizeOptions.Products.FirstOrDefault();
                            productsCollection.Add(product);

                            if (product.HasAutoChoice)
                            {
                                containsItemsWithAuto = true;
                            }
                        }


                        // When several elements in a group carry a name or image, the last one
                        // wins.
                        if (itemSize.Attribute("agrouppedSizesName") != null)
                        {
                            agrouppedSizesName = itemSize.Attribute("agrouppedSizesName").Value.TranslateSymbols();
                        }

                        if (itemSize.Attribute("agrouppedSizesImage") != null)
                        {
                            agrouppedSizesImage = itemSize.Attribute("agrouppedSizesImage").Value;
                        }
                    }
                }

                if (productsCollection.Any())
                {
                    // Each resolved product's SizeName is set from its Name after
                    // TranslateSymbols.
                    productsCollection.ToList().ForEach(x => x.SizeName = x.Name.TranslateSymbols());
                    // The count is of XML elements in the group, not of resolved products. A group
                    // of 3 elements becomes one Product with Code "-1" that holds the resolved
                    // ones. A group of 1 adds its product directly.
                    if (grouppZSize.Count() > 1)
                    {
                        var sizeGroup = new MealSelection.Product
                        {
                            Code = "-1",
                            Products = productsCollection,
                            Name = agrouppedSizesName,
                            Image = agrouppedSizesImage,
                            IsPromoFlavor = true
                        };
                        productsByGroup.Add(sizeGroup);
                    }
                    else
                    {
                        productsByGroup.AddRange(productsCollection);
                    }
                }

            }

            // True when any resolved product in any group has HasAutoChoice.
            item.HasProductWithAutoChoice = containsItemsWithAuto;
            // Replaces any SizeSelection that came from deserialization with the grouped list
            // built here.
            item.SizeSelection = productsByGroup;
        }
    }

    #endregion
}
