/*
 * Turns a build-your-own XML description into an in-memory tree: a selection holds a root, the
 * root holds products, each product holds categories, and each category holds further products,
 * nested to any depth. FromBYB hands the element to ProductRoot, which builds every direct Product
 * child through Product.FromBYB. That method reads the product's attributes and sends each nested
 * Category element through BYBCategory.FromItem, which dispatches to FromGrill or FromChoice.
 * Those two build child products, pass the category's charge threshold down to them, and keep only
 * those that pass IsActiveProduct against NewPOSHelper.ProductDb. Parsing also reads shared
 * translation helpers and Global user-interface configuration.
 */
using SYROTO.NewPOS.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Entities.BYB
{

    /// <summary>
    /// Parsed selection tree. The constructor is private, so instances come only from FromBYB,
    /// which always sets Root.
    /// </summary>
    public class BYBSelection
    {
        /// <summary>
        /// Public field assigned once by FromBYB; BaseProductName reads through it.
        /// </summary>
        public BYBSelection.ProductRoot Root;

        /// <summary>
        /// Private so that callers must go through FromBYB and cannot get a selection with no Root.
        /// </summary>
        private BYBSelection()

        {
        }

        /// <summary>
        /// Reads the name, title and direct Product children of the given element; deeper
        /// categories and products are built recursively from there.
        /// </summary>
        public static BYBSelection FromBYB(System.Xml.Linq.XElement byb)
        {
            return new BYBSelection()
            {
                Root = new BYBSelection.ProductRoot(byb)
            };
        }

        /// <summary>
        /// Forwards Root.Name, which stays null when the root element has no name attribute.
        /// </summary>
        public string BaseProductName
        {
            get
            {
                return Root.Name;
            }
        }
        /// <summary>
        /// Returns an empty string in every case; no image attribute is read for the base product.
        /// </summary>
        public string BaseProductImage
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// One group of selectable products under a product. FromGrill and FromChoice fill it with
        /// different rules: grill groups default to quantity 1 and are mutually exclusive only when
        /// the element says so, while choice groups are always mutually exclusive and carry a
        /// choice code.
        /// </summary>
        public class BYBCategory
        {
            /// <summary>
            /// FromItem compares the "type" attribute with these names through ToString, so the XML
            /// text must be exactly GRILL or CHOICE in upper case.
            /// </summary>
            public enum BYBCategoryType
            {
                GRILL,
                CHOICE,
            }

            /// <summary>
            /// V2 marks a category whose element carried both minGroupQuantity and
            /// maxGroupQuantity; V1 marks one that lacked either, with MinQuantity and MaxQuantity
            /// left at 0.
            /// </summary>
            public enum LANRARELVersion
            {
                V1,
                V2,
            }

            public BYBCategory()
            {

            }

            /// <summary>
            /// Chooses the factory from the "type" attribute. A missing attribute or any other
            /// value, for example "grill" in lower case, returns null, and Product.FromBYB keeps
            /// that null in its Categories collection.
            /// </summary>
            public static BYBSelection.BYBCategory FromItem(System.Xml.Linq.XElement itemElement)
            {
                var typeAttr = itemElement.Attribute(XName.Get("type"));
                if (typeAttr != null)
                {
                    if (typeAttr.Value == BYBCategory.BYBCategoryType.GRILL.ToString())
                    {
                        return BYBSelection.BYBCategory.FromGrill(itemElement);
                    }
                    else if (typeAttr.Value == BYBCategory.BYBCategoryType.CHOICE.ToString())
                    {
                        return BYBSelection.BYBCategory.FromChoice(itemElement);
                    }
                }
                return null;
            }

            /// <summary>
            /// Builds a grill category: it sets defaults, translates labels, clamps the group
            /// quantity range, reads the group charge threshold, then parses every child element as
            /// a product flagged IsGrill and keeps only active ones.
            /// </summary>
            public static BYBSelection.BYBCategory FromGrill(System.Xml.Linq.XElement grillElement)
            {
                var category = new BYBCategory();
                category.Type = BYBCategoryType.GRILL;
                category.DefaultQuantity = 1;
                category.IsMutuallyExclusive = false;

                var titleAttr = grillElement.Attribute(XName.Get("title"));
                var isMutallyExclusiveAttr = grillElement.Attribute(XName.Get("isMutuallyExclusive"));

                if (titleAttr != null)
                {
                    // Title is the translated attribute. Each Group label below tries its own
                    // prefixed key and falls back to Title when the translation comes back equal
                    // to the key, for example title "Sauces" with no entry for
                    // CSO_LANRAREL_GROUP_NAME_Sauces gives GroupName equal to the translated
                    // "Sauces".
                    category.Title = titleAttr.Value.Translate_I18N();

                    //CSO08
                    // Changes to title translation so that .IT file values can be used for category titles
                    category.GroupTitle = ("CSO_LANRAREL_GROUP_TITLE_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupTitle == "CSO_LANRAREL_GROUP_TITLE_" + titleAttr.Value)
                    {
                        category.GroupTitle = category.Title;
                    }
                    category.GroupNoThanks = ("CSO_LANRAREL_GROUP_NO_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupNoThanks == "CSO_LANRAREL_GROUP_NO_" + titleAttr.Value)
                    {
                        category.GroupNoThanks = category.Title;
                    }
                    category.GroupName = ("CSO_LANRAREL_GROUP_NAME_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupName == "CSO_LANRAREL_GROUP_NAME_" + titleAttr.Value)
                    {
                        category.GroupName = category.Title;
                    }
                    category.GroupButtonTitleBeforeAdd = ("CSO_LANRAREL_GROUP_BUTTON_TITLE_BEFORE_ADD_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupButtonTitleBeforeAdd == "CSO_LANRAREL_GROUP_BUTTON_TITLE_BEFORE_ADD_" + titleAttr.Value)
                    {
                        category.GroupButtonTitleBeforeAdd = category.Title;
                    }
                    category.GroupButtonTitleAfterAdd = ("CSO_LANRAREL_GROUP_BUTTON_TITLE_AFTER_ADD_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupButtonTitleAfterAdd == "CSO_LANRAREL_GROUP_BUTTON_TITLE_AFTER_ADD_" + titleAttr.Value)
                    {
                        category.GroupButtonTitleAfterAdd = category.Title;
                    }
                    //CSO08
                    category.Name = titleAttr.Value;
                }

                // Only the exact lower-case text "true" turns exclusivity on; any other value
                // leaves the false set above.
                if (isMutallyExclusiveAttr != null && isMutallyExclusiveAttr.Value.CompareTo("true") == 0)
                    category.IsMutuallyExclusive = true;

                var minGroupQuantityAttr = grillElement.Attribute(XName.Get("minGroupQuantity"));
                var maxGroupQuantityAttr = grillElement.Attribute(XName.Get("maxGroupQuantity"));

                // Both attributes must be present; with only one, neither is read and the category
                // is treated as V1 with a 0..0 range.
                if (minGroupQuantityAttr != null && maxGroupQuantityAttr != null)
                {
                    category.MinQuantity = minGroupQuantityAttr.ParseValue<int>(int.TryParse);
                    // A negative minimum is clamped to 0.
                    if (category.MinQuantity < 0)
                    {
                        category.MinQuantity = 0;
                    }

                    category.MaxQuantity = maxGroupQuantityAttr.ParseValue<int>(int.TryParse);
                    // Zero or a negative maximum is read as no upper limit.
                    if (category.MaxQuantity <= 0)
                    {
                        category.MaxQuantity = int.MaxValue;
                    }

                    // CSO08 check to make sure max quantity is not less than min, otherwise we will force min = 0, max = max int
                    if (category.MaxQuantity < category.MinQuantity)
                    {
                        // For example, min 4 and max 2 resets to 0..int.MaxValue. Min 4 and max 0
                        // does not reach this reset, because max has already become int.MaxValue.
                        category.MinQuantity = 0;
                        category.MaxQuantity = int.MaxValue;
                    }

                    category.Version = LANRARELVersion.V2;
                }
                else
                {
                    category.Version = LANRARELVersion.V1;
                }

                // Without the attribute GroupChargeThreshold stays 0. Negative values are
                // normalised to -1. Product.FromBYB treats any group value not above 0 as absent.
                var groupChargeThreshold = grillElement.Attribute(XName.Get("chargeThreshold"));

                if (groupChargeThreshold != null)
                {
                    category.GroupChargeThreshold = groupChargeThreshold.ParseValue<int>(int.TryParse);
                    if (category.GroupChargeThreshold < 0)
                    {
                        category.GroupChargeThreshold = -1;
                    }
                }

                // A fresh collection per category; only products passing IsActiveProduct are
                // added.
                category.Products = new ObservableCollection<Product>();

                Product product;
                // Elements() takes every child element whatever its name. Each child is fully
                // parsed, including its own nested categories, before the activity filter decides
                // whether it is kept.
                foreach (var item in grillElement.Elements())
                {
                    product = Product.FromBYB(item, category.GroupChargeThreshold);
                    // Flags are set here because Product.FromBYB does not know which kind of
                    // category owns the product.
                    product.IsChoice = false;
                    product.IsGrill = true;
                    if (IsActiveProduct(product))
                    {
                        category.Products.Add(product);
                    }
                }

                return category;
            }

            /// <summary>
            /// Builds a choice category. It follows the same steps as FromGrill, but exclusivity is
            /// always on, DefaultQuantity comes from the element (0 when absent), ChoiceCode is
            /// parsed from "code", and products are flagged IsChoice.
            /// </summary>
            public static BYBSelection.BYBCategory FromChoice(System.Xml.Linq.XElement choiceElement)
            {
                var category = new BYBCategory();
                category.Type = BYBCategoryType.CHOICE;
                category.IsMutuallyExclusive = true;

                var titleAttr = choiceElement.Attribute(XName.Get("title"));
                var defaultQuantityAttr = choiceElement.Attribute(XName.Get("defaultQuantity"));
                var codeAttr = choiceElement.Attribute(XName.Get("code"));
                if (titleAttr != null)
                {
                    // Same translate-then-fall-back-to-Title rule as in FromGrill.
                    category.Title = titleAttr.Value.Translate_I18N();

                    //CSO08
                    // Changes to title translation so that .IT file values can be used for category titles
                    category.GroupTitle = ("CSO_LANRAREL_GROUP_TITLE_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupTitle == "CSO_LANRAREL_GROUP_TITLE_" + titleAttr.Value)
                    {
                        category.GroupTitle = category.Title;
                    }
                    category.GroupNoThanks = ("CSO_LANRAREL_GROUP_NO_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupNoThanks == "CSO_LANRAREL_GROUP_NO_" + titleAttr.Value)
                    {
                        category.GroupNoThanks = category.Title;
                    }
                    category.GroupName = ("CSO_LANRAREL_GROUP_NAME_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupName == "CSO_LANRAREL_GROUP_NAME_" + titleAttr.Value)
                    {
                        category.GroupName = category.Title;
                    }
                    category.GroupButtonTitleBeforeAdd = ("CSO_LANRAREL_GROUP_BUTTON_TITLE_BEFORE_ADD_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupButtonTitleBeforeAdd == "CSO_LANRAREL_GROUP_BUTTON_TITLE_BEFORE_ADD_" + titleAttr.Value)
                    {
                        category.GroupButtonTitleBeforeAdd = category.Title;
                    }
                    category.GroupButtonTitleAfterAdd = ("CSO_LANRAREL_GROUP_BUTTON_TITLE_AFTER_ADD_" + titleAttr.Value).Translate_I18N();
                    if (category.GroupButtonTitleAfterAdd == "CSO_LANRAREL_GROUP_BUTTON_TITLE_AFTER_ADD_" + titleAttr.Value)
                    {
                        category.GroupButtonTitleAfterAdd = category.Title;
                    }
                    //CSO08
                    category.Name = titleAttr.Value;
                }
                if (defaultQuantityAttr != null)
                {
                    // Read only when present; otherwise DefaultQuantity keeps its int default of
                    // 0, unlike grill categories, which use 1.
                    category.DefaultQuantity = defaultQuantityAttr.ParseValue<int>(int.TryParse);
                }
                if (codeAttr != null)
                {
                    // ChoiceCode is set only for choice categories; grill categories leave it at
                    // 0.
                    category.ChoiceCode = codeAttr.ParseValue<int>(int.TryParse);
                }

                var minGroupQuantityAttr = choiceElement.Attribute(XName.Get("minGroupQuantity"));
                var maxGroupQuantityAttr = choiceElement.Attribute(XName.Get("maxGroupQuantity"));


                // Same clamping and version rules as FromGrill: negative min becomes 0,
                // non-positive max becomes int.MaxValue, and an inverted pair resets to
                // 0..int.MaxValue.
                if (minGroupQuantityAttr != null && maxGroupQuantityAttr != null)
                {
                    category.MinQuantity = minGroupQuantityAttr.ParseValue<int>(int.TryParse);
                    if (category.MinQuantity < 0)
                    {
                        category.MinQuantity = 0;
                    }

                    category.MaxQuantity = maxGroupQuantityAttr.ParseValue<int>(int.TryParse);
                    if (category.MaxQuantity <= 0)
                    {
                        category.MaxQuantity = int.MaxValue;
                    }

                    // CSO08 check to make sure max quantity is not less than min, otherwise we will force min = 0, max = max int
                    if (category.MaxQuantity < category.MinQuantity)
                    {
                        category.MinQuantity = 0;
                        category.MaxQuantity = int.MaxValue;
                    }

                    category.Version = LANRARELVersion.V2;
                }
                else
                {
                    category.Version = LANRARELVersion.V1;
                }

                var groupChargeThreshold = choiceElement.Attribute(XName.Get("chargeThreshold"));

                if (groupChargeThreshold != null)
                {
                    // Same normalisation as in FromGrill: negative values become -1, and an absent
                    // attribute leaves 0.
                    category.GroupChargeThreshold = groupChargeThreshold.ParseValue<int>(int.TryParse);
                    if (category.GroupChargeThreshold < 0)
                    {
                        category.GroupChargeThreshold = -1;
                    }
                }

                category.Products = new ObservableCollection<Product>();

                Product product;
                // Every child element becomes a product tagged as a choice, filtered exactly as in
                // FromGrill.
                foreach (var item in choiceElement.Elements())
                {
                    product = Product.FromBYB(item, category.GroupChargeThreshold);
                    product.IsChoice = true;
                    product.IsGrill = false;
                    if (IsActiveProduct(product))
                    {
                        category.Products.Add(product);
                    }
                }

                return category;
            }

            /// <summary>
            /// Decides whether a parsed product stays in its category. Empty or "0" codes pass
            /// without a lookup. Any other code must exist in NewPOSHelper.ProductDb with Active
            /// status.
            /// </summary>
            private static bool IsActiveProduct(Product p)
            {
                //if (isContainer then the code could be blank or '0', and we consider valid
                if (string.IsNullOrEmpty(p.Code) || p.Code == "0")
                    return true;

                // Not in the local productDb (e.g. obsolete product in an active build)
                var product = NewPOSHelper.ProductDb[p.Code];
                // A code that is missing from the product database drops the product, along with
                // all of its nested categories.
                if (product == null)
                    return false;

                // Any status other than Active removes the product from the category.
                return product.StatusCode == SYROTO.NewPOS.Configuration.Entities.ProductStatusCode.Active;
            }

            /// <summary>
            /// Parsed from the choice element's "code" attribute.
            /// </summary>
            public int ChoiceCode { get; set; }
            /// <summary>
            /// 1 for grill categories; the attribute value or 0 for choice categories.
            /// </summary>
            public int DefaultQuantity { get; set; }
            /// <summary>
            /// Translated category title, and the fallback for every Group label; null when the
            /// element has no title attribute.
            /// </summary>
            public string Title { get; set; }

            // CSO08
            public string GroupTitle { get; set; }
            /// <summary>
            /// Like GroupTitle, each of these holds its own translation or Title when its prefixed
            /// key is untranslated.
            /// </summary>
            public string GroupNoThanks { get; set; }
            public string GroupName { get; set; }
            public string GroupButtonTitleBeforeAdd { get; set; }
            public string GroupButtonTitleAfterAdd { get; set; }
            // CSO08

            public ObservableCollection<Product> Products { get; set; }

            public BYBCategoryType Type { get; set; }
            /// <summary>
            /// True for every choice category; true for a grill category only when
            /// isMutuallyExclusive is "true".
            /// </summary>
            public bool IsMutuallyExclusive { get; set; }
            /// <summary>
            /// Always at least 0 after parsing; 0 for V1 categories.
            /// </summary>
            public int MinQuantity { get; set; }
            /// <summary>
            /// int.MaxValue stands for no limit; 0 only for V1 categories.
            /// </summary>
            public int MaxQuantity { get; set; }
            /// <summary>
            /// Not assigned by either factory, so it starts at 0.
            /// </summary>
            public int CurrentQuantity { get; set; }
            /// <summary>
            /// The raw title attribute, untranslated, unlike Title.
            /// </summary>
            public string Name { get; set; }

            public LANRARELVersion Version { get; set; }

            /// <summary>
            /// 0 when absent, -1 when negative in the XML, otherwise the parsed value; each child
            /// product uses it as a fallback charge threshold.
            /// </summary>
            public int GroupChargeThreshold { get; set; }
        }

        /// <summary>
        /// One selectable item. It may carry its own categories, which makes the tree recursive,
        /// plus pricing, quantity, portion, nutrition and grill-animation data read from
        /// attributes.
        /// </summary>
        public class Product
        {
            /// <summary>
            /// Derived from the "bybType" attribute: PRE_BUILT maps to PreBuilt, CUSTOMIZED to
            /// Customized, and anything else or absence to None.
            /// </summary>
            public enum BYBTypeValues
            {
                None,
                PreBuilt,
                Customized
            }

            public Product()
            {

            }

            /// <summary>
            /// Reads one product element into a Product. groupChargeThreshold is the owning
            /// category's threshold, or 0 for root products, and is used only when the element has
            /// no chargeTH of its own. IsChoice and IsGrill are left for the caller to set.
            /// </summary>
            public static Product FromBYB(System.Xml.Linq.XElement productElement, int groupChargeThreshold)
            {
                var product = new Product();

                var codeAttr = productElement.Attribute(XName.Get("code"));
                var nameAttr = productElement.Attribute(XName.Get("name"));
                var priceAttr = productElement.Attribute(XName.Get("price"));
                var itemImageAttr = productElement.Attribute(XName.Get("image"));
                var previewImageAttr = productElement.Attribute(XName.Get("previewImage"));
                var sizeAttr = productElement.Attribute(XName.Get("size"));
                var caloriesAttr = productElement.Attribute(XName.Get("calories"));
                var defaultQuantityAttr = productElement.Attribute(XName.Get("defaultQty"));
                var maxQuantityAttr = productElement.Attribute(XName.Get("maxQty"));
                var minQuantityAttr = productElement.Attribute(XName.Get("minQty"));
                var currentQuantityAttr = productElement.Attribute(XName.Get("currQty"));
                var chargeThresholdAttr = productElement.Attribute(XName.Get("chargeTH"));
                var refundThresholdAttr = productElement.Attribute(XName.Get("refundTH"));
                var isPortionBasedAttr = productElement.Attribute(XName.Get("isPortionBased"));
                var isContainerAttr = productElement.Attribute(XName.Get("isContainer"));
                var screenModeAttr = productElement.Attribute(XName.Get("bybType"));
                var portionBasedIndexAttr = productElement.Attribute(XName.Get("portionBasedIndex"));
                var portionBasedDefaultIndexAttr = productElement.Attribute(XName.Get("portionBasedDefaultIndex"));
                var portionBasedDictionaryAttr = productElement.Attribute(XName.Get("portionBasedDictionary"));
                var displayQuantityAsMultiple = productElement.Attribute(XName.Get("displayQuantityAsMultiple"));
                var showNutritionalIconAttr = productElement.Attribute(XName.Get("showNutrition"));
                var productUnitAttr = productElement.Attribute(XName.Get("productUnit"));
                var ingredientSplitAttr = productElement.Attribute(XName.Get("ingredientSplit"));
                var ingredientSplitGroupAttr = productElement.Attribute(XName.Get("ingredientSplitGroup"));
                var ingredientOrderAttr = productElement.Attribute(XName.Get("ingredientOrder"));
                var ingredientsOrderAttr = productElement.Attribute(XName.Get("ingredientsOrder"));

                var containerTypeAttr = productElement.Attribute(XName.Get("containerType"));
                var isFromBarcodeAr = productElement.Attribute(XName.Get("isFromBarcode"));
                var hasWarningAttr = productElement.Attribute(XName.Get("hasWarning"));
                var missingCategoryIndexAttr = productElement.Attribute(XName.Get("missingCategoryIndex"));
                var hasAllergenItemsAttr = productElement.Attribute(XName.Get("hasAllergens"));
                var hasSignaledAllergenItemsAttr = productElement.Attribute(XName.Get("hasSignaledAllergens"));

                var bybTypeAttr = productElement.Attribute(XName.Get("bybType"));

                // The raw code text; IsActiveProduct later accepts empty or "0" codes without a
                // database lookup.
                product.Code = codeAttr.Value;
                if (nameAttr != null)
                    product.Name = nameAttr.Value.TranslateSymbols();

                // A price is shown only when the attribute exists and holds non-whitespace text;
                // Price itself is parsed with ParseCurrency in either case.
                product.ShowPrice = priceAttr != null && !string.IsNullOrWhiteSpace(priceAttr.Value);
                product.Price = priceAttr.ParseCurrency();
                if (itemImageAttr != null)
                    product.Image = itemImageAttr.Value;
                if (previewImageAttr != null)
                    product.PreviewImage = previewImageAttr.Value;

                product.Size = sizeAttr.ParseValue<int>(int.TryParse);
                if (caloriesAttr != null)
                    product.Calories = caloriesAttr.ParseValue<int>(int.TryParse);

                product.DefaultQuantity = defaultQuantityAttr.ParseValue<int>(int.TryParse);
                product.MaxQuantity = maxQuantityAttr.ParseValue<int>(int.TryParse);
                product.MinQuantity = minQuantityAttr.ParseValue<int>(int.TryParse);
                // -1 marks an element with no currQty, which keeps it distinct from an explicit 0.
                product.CurrentQuantity = currentQuantityAttr != null ? currentQuantityAttr.ParseValue<int>(int.TryParse) : -1;
                // The product's own non-empty chargeTH wins; otherwise a positive group threshold
                // is used, else 0. For example, group 3 with no chargeTH gives 3, and group -1
                // gives 0.
                product.ChargeThreshold = chargeThresholdAttr != null && chargeThresholdAttr.Value.Length > 0 ? chargeThresholdAttr.ParseValue<int>(int.TryParse) : groupChargeThreshold > 0 ? groupChargeThreshold : 0;
                product.RefundThreshold = refundThresholdAttr.ParseValue<int>(int.TryParse);

                // Like the other flags read this way, only the exact text "true" yields true.
                product.IsPortionBased = isPortionBasedAttr != null && isPortionBasedAttr.Value.Equals("true") ? true : false;
                product.IsContainer = isContainerAttr != null && isContainerAttr.Value.Equals("true") ? true : false;
                // Both indexes default to 0 when absent; the block below may override
                // PortionBasedIndex.
                product.PortionBasedIndex = portionBasedIndexAttr != null ? portionBasedIndexAttr.ParseValue<int>(int.TryParse) : 0;
                product.PortionBasedDefaultIndex = portionBasedDefaultIndexAttr != null ? portionBasedDefaultIndexAttr.ParseValue<int>(int.TryParse) : 0;
                // Empty string rather than null when the element has no customInfo.
                product.CustomInfo = productElement.Attribute("customInfo") != null ? productElement.Attribute("customInfo").Value : "";

                // The same translated allergen message for every product; it does not come from
                // the XML.
                product.AllergenText = string.Format(FormatHelper.Translate_I18N(Constants.I18NKeys.CSO_NAV_ALLERGEN_FILTER_SCREEN_MESSAGE));
                product.HasAllergenItems = hasAllergenItemsAttr != null && hasAllergenItemsAttr.Value.Equals("true") ? true : false;
                product.HasSignaledAllergenItems = hasSignaledAllergenItemsAttr != null && hasSignaledAllergenItemsAttr.Value.Equals("true") ? true : false;

                // Reads the same "bybType" attribute that sets screenMode further down.
                product.BYBType = bybTypeAttr != null && bybTypeAttr.Value.Equals("PRE_BUILT") ? BYBTypeValues.PreBuilt : bybTypeAttr != null && bybTypeAttr.Value.Equals("CUSTOMIZED") ? BYBTypeValues.Customized : BYBTypeValues.None;

                // Portion lists are filled only for portion-based products that carry a
                // dictionary; every other product gets three empty lists and index 0.
                if (product.IsPortionBased == true && portionBasedDictionaryAttr != null)
                {
                    try
                    {
                        // The dictionary is ";"-separated entries, each "value,quantity". The
                        // value is cast to PortionBaseValues and its i18n key translated; the
                        // quantity is parsed into a parallel list, so the three lists share order
                        // and length.
                        product.PortionBasedIdentifiers = portionBasedDictionaryAttr.Value.Split(';').Select(s => Constants.PortionBasedI18nKeys[(Constants.PortionBaseValues)int.Parse(s.Split(',')[0])].Translate_I18N()).ToObservable();
                        product.PortionBasedQuantities = portionBasedDictionaryAttr.Value.Split(';').Select(s => int.Parse(s.Split(',')[1])).ToObservable();
                        product.PortionBasedMapping = portionBasedDictionaryAttr.Value.Split(';').Select(s => (Constants.PortionBaseValues)int.Parse(s.Split(',')[0])).ToObservable();

                        // Validate the portion based mapping.  If the value is out of range, use the default value instead.
                        if (product.PortionBasedIndex > product.PortionBasedQuantities.Count - 1)
                        {
                            // Example: three entries allow indexes 0 to 2; an index of 3 is logged
                            // and replaced by PortionBasedDefaultIndex.
                            LogHelper.Log.WarnFormat("Error - portion based index is out of range for product code '{0}' with portion based index '{1}'.", product.Code, product.PortionBasedIndex, LogEventID.EventID.CSO_NAV_PORTION_BASED_INDEX_OUT_OF_RANGE);
                            product.PortionBasedIndex = product.PortionBasedDefaultIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                        // if there is any error parsing the portion based dictionary, default values to a valid state.
                        LogHelper.Log.Error("Error - BYB portion based dictionary parse error: " + ex.ToString(), LogEventID.EventID.CSO_NAV_INIT_BYB);
                        // Any failure in the three parses, such as a non-numeric part, an entry
                        // with no comma, or a value with no i18n key, empties all three lists and
                        // sets the index to 0.
                        product.PortionBasedIdentifiers = new ObservableCollection<string>();
                        product.PortionBasedQuantities = new ObservableCollection<int>();
                        product.PortionBasedMapping = new ObservableCollection<Constants.PortionBaseValues>();
                        product.PortionBasedIndex = 0;
                    }
                }
                else
                {
                    // Same empty state as the error path, so callers can count the lists without
                    // null checks.
                    product.PortionBasedIdentifiers = new ObservableCollection<string>();
                    product.PortionBasedQuantities = new ObservableCollection<int>();
                    product.PortionBasedMapping = new ObservableCollection<Constants.PortionBaseValues>();
                    product.PortionBasedIndex = 0;
                }

                // PRE_BUILT selects PRE_BUILD mode; any other value, or no attribute, means SALE.
                if (screenModeAttr != null)
                {
                    if (screenModeAttr.Value.Equals("PRE_BUILT"))
                    {
                        product.screenMode = BYBMode.PRE_BUILD;
                    }
                    else
                    {
                        product.screenMode = BYBMode.SALE;
                    }
                }
                else
                {
                    product.screenMode = BYBMode.SALE;
                }

                // False when absent; otherwise the value is parsed with bool.TryParse.
                product.DisplayQuantityAsMultiple = displayQuantityAsMultiple != null ? displayQuantityAsMultiple.ParseValue<bool>(bool.TryParse) : false;

                // Each nested Category element goes through FromItem, which recurses into
                // FromGrill or FromChoice and so back into this method. Unknown category types add
                // null entries.
                product.Categories = new ObservableCollection<BYBCategory>(
                                            productElement.Elements("Category")
                                            .Select(BYBSelection.BYBCategory.FromItem));

                product.ShowNutritionalInfo = showNutritionalIconAttr != null ? showNutritionalIconAttr.ParseValue<bool>(bool.TryParse) : false;
                // The icon name comes from user-interface configuration, not from the XML, and is
                // the same for every product.
                product.NutritionalInfoIconName = Global.GetConfigUserInterface("nutritionalIconImage", "");

                product.ProductUnit = productUnitAttr != null ? productUnitAttr.Value : string.Empty;
                // False unless the attribute exists and parses as true.
                product.IngredientSplit = ingredientSplitAttr != null && ingredientSplitAttr.ParseValue<bool>(bool.TryParse);
                // Defaults to 1 when absent, while IngredientSplitGroup defaults to 0.
                product.IngredientOrder = ingredientOrderAttr != null ? ingredientOrderAttr.ParseValue<int>(int.TryParse) : 1;
                product.IngredientSplitGroup = ingredientSplitGroupAttr != null ? ingredientSplitGroupAttr.ParseValue<int>(int.TryParse) : 0;

                if (ingredientsOrderAttr != null)
                {
                    // Comma-separated list kept in its given order; IngredientsOrder stays null
                    // when the attribute is absent.
                    var ingredients = ingredientsOrderAttr.Value.ToString().Split(',');
                    if (ingredients != null && ingredients.Length > 0)
                    {
                        product.IngredientsOrder = ingredients.ToObservable();
                    }
                }

                ContainerType containerType = ContainerType.NONE;

                // The value is upper-cased before Enum.TryParse, so "bowl" and "BOWL" parse alike.
                // Unparseable or absent values give NONE.
                if (containerTypeAttr != null && Enum.TryParse<ContainerType>(containerTypeAttr.Value.ToUpper(), out containerType))
                {
                    product.ContainerType = containerType;
                }
                else
                {
                    product.ContainerType = ContainerType.NONE;
                }

                // All three fall back to false or 0 when their attribute is absent.
                product.IsFromBarcode = isFromBarcodeAr != null ? isFromBarcodeAr.ParseValue<bool>(bool.TryParse) : false;
                product.HasWarning = hasWarningAttr != null ? hasWarningAttr.ParseValue<bool>(bool.TryParse) : false;
                product.MissingCategoryIndex = missingCategoryIndexAttr != null ? missingCategoryIndexAttr.ParseValue<int>(int.TryParse) : 0;

                // Load energy string
                var energyAttr = productElement.Attribute("energy");
                // Plain energy text, empty when absent.
                product.Energy = energyAttr != null ? energyAttr.Value : string.Empty;

                // load portion based energy string values
                var portionBasedEnergyAttr = productElement.Attribute("portionBasedEnergy");
                if (portionBasedEnergyAttr != null && !string.IsNullOrEmpty(portionBasedEnergyAttr.Value))
                {
                    // A leading "0" placeholder makes index n hold the nth value. For example,
                    // "120|240" becomes ["0","120","240"].
                    product.PortionBasedEnergy = ("0|" + portionBasedEnergyAttr.Value).Split('|').ToObservable();
                }

                // load rounded energy string values
                var roundedEnergyAttr = productElement.Attribute("roundedEnergy");
                if (roundedEnergyAttr != null && !string.IsNullOrEmpty(roundedEnergyAttr.Value))
                {
                    product.RoundedEnergy = ("0|" + roundedEnergyAttr.Value).Split('|').ToObservable();
                }

                // load rounded portion based energy string values
                var roundedPortionBasedEnergyAttr = productElement.Attribute("roundedPortionBasedEnergy");
                if (roundedPortionBasedEnergyAttr != null && !string.IsNullOrEmpty(roundedPortionBasedEnergyAttr.Value))
                {
                    product.RoundedPortionBasedEnergy = ("0|" + roundedPortionBasedEnergyAttr.Value).Split('|').ToObservable();
                }

                // Load grill sequence messages.
                var grillSequenceAttr = productElement.Attribute("grillSequence");
                // Always a fresh dictionary, so GrillSequence is never null after parsing, only
                // empty.
                product.GrillSequence = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DateTime>>();
                if (grillSequenceAttr != null && !string.IsNullOrEmpty(grillSequenceAttr.Value))
                {
                    // now is captured once, so all timestamps are offsets from the same instant.
                    var items = grillSequenceAttr.Value.Split(',').ToObservable();
                    var now = DateTime.Now;

                    // Spacing out the grill sequence messages to make the items appear one by one with a mini interval
                    var grillMessages = items.Select((v, i) => new
                    {
                        Value = v,
                        TimeStamp = now.Subtract(TimeSpan.FromSeconds(items.Count - i))
                    });

                    // Use the time stamp to determine the order by which the grill sequence item appears.
                    foreach (var grillMessage in grillMessages)
                    {
                        // Items get stamps one second apart, ending one second before now. For
                        // example, "a,b,a" gives a at now-3s and now-1s, and b at now-2s; repeated
                        // names gather every stamp under one key.
                        if (product.GrillSequence.ContainsKey(grillMessage.Value))
                        {
                            product.GrillSequence[grillMessage.Value].Add(grillMessage.TimeStamp);
                        }
                        else
                        {
                            product.GrillSequence.Add(grillMessage.Value, new System.Collections.Generic.List<DateTime>() { grillMessage.TimeStamp });
                        }
                    }
                }

                return product;
            }

            /// <summary>
            /// Raw code from the XML; empty or "0" is accepted by IsActiveProduct without a lookup.
            /// </summary>
            public string Code { get; set; }
            public string Name { get; set; }
            public decimal Price { get; set; }
            public string Image { get; set; }
            public string PreviewImage { get; set; }
            public int Calories { get; set; }
            public string Energy { get; set; }
            /// <summary>
            /// These three lists stay null when their attributes are missing or empty; the getters
            /// below return "" in that case.
            /// </summary>
            public ObservableCollection<string> PortionBasedEnergy { get; set; }
            public ObservableCollection<string> RoundedEnergy { get; set; }
            public ObservableCollection<string> RoundedPortionBasedEnergy { get; set; }

            public int DefaultQuantity { get; set; }
            public int MaxQuantity { get; set; }
            public int MinQuantity { get; set; }
            /// <summary>
            /// -1 when the XML gave no currQty.
            /// </summary>
            public int CurrentQuantity { get; set; }
            public bool DisplayQuantityAsMultiple { get; set; }
            /// <summary>
            /// Resolved per product from chargeTH or the owning group's positive threshold.
            /// </summary>
            public int ChargeThreshold { get; set; }
            public int RefundThreshold { get; set; }
            public int Size { get; set; }

            /// <summary>
            /// Set by the category factories after parsing; both stay false for root products.
            /// </summary>
            public bool IsChoice { get; set; }
            public bool IsGrill { get; set; }
            public bool ShowPrice { get; set; }
            public bool IsPortionBased { get; set; }
            public bool IsContainer { get; set; }

            /// <summary>
            /// Derived from bybType alongside BYBType; PRE_BUILD only for PRE_BUILT.
            /// </summary>
            public BYBMode screenMode { get; set; }
            public int PortionBasedIndex { get; set; }
            public int PortionBasedDefaultIndex { get; set; }
            /// <summary>
            /// Parallel lists built from the same dictionary entries, so position i in each
            /// describes the same portion.
            /// </summary>
            public ObservableCollection<string> PortionBasedIdentifiers { get; set; }
            public ObservableCollection<int> PortionBasedQuantities { get; set; }
            public ObservableCollection<Constants.PortionBaseValues> PortionBasedMapping { get; set; }

            public bool ShowNutritionalInfo { get; set; }
            public string NutritionalInfoIconName { get; set; }

            public string ProductUnit { get; set; }
            public bool IngredientSplit { get; set; }
            public int IngredientOrder { get; set; }
            public int IngredientSplitGroup { get; set; }
            /// <summary>
            /// Null unless ingredientsOrder was present.
            /// </summary>
            public ObservableCollection<string> IngredientsOrder { get; set; }

            public ContainerType ContainerType { get; set; }

            public bool IsFromBarcode { get; set; }
            public bool HasWarning { get; set; }
            public int MissingCategoryIndex { get; set; }

            public string CustomInfo { get; set; }

            public string AllergenText { get; set; }
            public bool HasAllergenItems { get; set; }
            public bool HasSignaledAllergenItems { get; set; }

            public BYBTypeValues BYBType { get; set; }

            /// <summary>
            /// Built from nested Category elements; entries are null where FromItem did not
            /// recognise the type.
            /// </summary>
            public ObservableCollection<BYBCategory> Categories { get; set; }

            // Helper methods to access the nested product selections (ie BYB inside of a product)
            public IEnumerable<BYBSelection.Product> GetAllChildProducts()
            {
                // Returns every descendant product lazily: direct children from all non-null
                // categories first, then each child's own descendants in turn. Nothing is walked
                // until the result is enumerated, so later changes to the collections show up
                // then.
                var childProducts = Enumerable.Empty<BYBSelection.Product>();
                if (this.Categories != null)
                {
                    childProducts = childProducts.Concat(
                            this.Categories.Where(c => c != null).SelectMany(c => c.Products));
                }
                // Example: a product whose category holds A and B, where A has a child C, yields
                // A, B, then C.
                return childProducts.Concat(childProducts.SelectMany((p) => p.GetAllChildProducts() ));
            }

            /// <summary>
            /// Gets a rounded energy string based on the count provided.
            /// Use for ingredients; not applicable to top-level products (use GetPortionBasedEnergy instead).
            /// </summary>
            /// <param name="quantity">The count (1 for next 1, 2 for next 2, etc.)</param>
            /// <returns></returns>
            public string GetRoundedEnergy(int quantity)
            {
                // Index 0 is the "0" placeholder. For example, RoundedEnergy from "50|90" is
                // ["0","50","90"], so quantity 2 gives "90" and quantity 3 gives "".
                if (RoundedEnergy != null && quantity < RoundedEnergy.Count)
                {
                    return RoundedEnergy[quantity];
                }
                return "";
            }

            /// <summary>
            /// Gets a string representation based on portion base.  
            /// Use for top-level products and customized parents; not applicable to ingredients (use GetRoundedEnergy instead).
            /// </summary>
            /// <param name="portionType">The portion-based type from list in Constants.PortionBaseValues</param>
            /// <returns>String representation of energy - internally includes 0 prepended due to indexing issues.</returns>
            public string GetPortionBasedEnergy(Constants.PortionBaseValues portionType)
            {
                // The enum's integer value is the list index, so position 0 always holds the "0"
                // placeholder; a value beyond the list gives "".
                if (PortionBasedEnergy != null && (int)portionType < PortionBasedEnergy.Count)
                {
                    return PortionBasedEnergy[(int)portionType];
                }
                return "";
            }

            /// <summary>
            /// Gets a rounded and passes the energy string back as portion based.  
            /// Use for customized parents on the nutritional info screen.
            /// </summary>
            /// <param name="portionType">PB value</param>
            /// <returns>Rounded and bucketed PB energy.</returns>
            public string GetRoundedPortionBasedEnergy(Constants.PortionBaseValues portionType)
            {
                // Same lookup as GetPortionBasedEnergy, but over the list parsed from
                // roundedPortionBasedEnergy.
                if (RoundedPortionBasedEnergy != null && (int)portionType < RoundedPortionBasedEnergy.Count)
                {
                    return RoundedPortionBasedEnergy[(int)portionType];
                }
                return "";
            }

            /// <summary>
            /// Sequence to show as grill progress, calculated in order of adding items with the divider ','.
            /// Key = item graphic file name, value is the list of time stamps at which each of those items was added.
            /// </summary>
            public Dictionary<string, List<DateTime>> GrillSequence;
        }

        /// <summary>
        /// Top of the parsed tree: its name and title, plus the products read from its direct
        /// Product children.
        /// </summary>
        public class ProductRoot
        {
            /// <summary>
            /// Leaves Name, Title and Products null.
            /// </summary>
            public ProductRoot()
            {

            }

            /// <summary>
            /// Name and title pass through TranslateSymbols when present and stay null otherwise.
            /// </summary>
            public ProductRoot(System.Xml.Linq.XElement root)
            {
                var nameAttr = root.Attribute(XName.Get("name"));
                var titleAttr = root.Attribute(XName.Get("title"));

                if (nameAttr != null)
                    Name = nameAttr.Value.TranslateSymbols();

                if (titleAttr != null)
                    Title = titleAttr.Value.TranslateSymbols();
                // Only direct children named Product are read. They get group threshold 0, so they
                // use their own chargeTH or 0, and unlike category products they are not filtered
                // by IsActiveProduct.
                this.Products = new ObservableCollection<BYBSelection.Product>(root.Elements("Product").Select(p => BYBSelection.Product.FromBYB(p, 0)));
            }

            public string Name { get; set; }
            public string Title { get; set; }
            public ObservableCollection<BYBSelection.Product> Products { get; set; }
        }
    }
}
