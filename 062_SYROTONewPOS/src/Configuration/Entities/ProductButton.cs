/*
 * Represents a product tile on a POS screen, built either from a screen XML element or from a
 * global promotion entry, and exposes bindable state for the view. The XML constructor finds the
 * action that carries the product-code workflow parameter and looks the product up in the
 * session's ProductDb. From that product it derives the sale type, the limited-promotion flag, the
 * customer-choice-meal flag and whether the button is hidden. Setters raise PropertyChanged for
 * their own name and for computed properties that read them. When the deli-of-the-day mode is
 * active, its code replaces the configured product code in ProductCode and in the click
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.Serialization;
using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Entities;
using SYROTO.NewPOS.Entities.OfferPromotionActiveMode;
using SYROTO.NewPOS.Entities.Products;
using SYROTO.NewPOS.UI;

namespace SYROTO.NewPOS.Configuration.Entities
{
    /// <summary>
    /// Clone overrides a virtual Clone on the base Button, and that override is what satisfies
    /// ICloneable here.
    /// </summary>
    public class ProductButton : Button, ICloneable
    {
        /// <summary>
        /// Parameterless form, used by Clone's object initializer; it starts flags at false and
        /// strings at empty, so ShowPrice and the sale-type bindings begin from defined values
        /// rather than null.
        /// </summary>
        public ProductButton()
        {
            IsTextB1Enabled = false;
            IsTextB2Enabled = false;
            IsTextB3Enabled = false;
            ProductPrice = string.Empty;

            IsSoldOut = false;
            ProductSaleType = string.Empty;
            ProductSaleTypeMessage = string.Empty;
            ProductSaleTypeDifferentFromEntered = false;
            BlockProductWithDifferentSaleType = false;
            ShowPrice = false;

            IsLimitedPromotion = false;

            DeliOfTheDayActive = false;
            IsTimeRestricted = false;
        }

        /// <summary>
        /// Initial font size returned by AdjustedFontSize until a caller sets another value.
        /// </summary>
        private int _adjustedFontSize = 17;
        private string _allergenText = string.Empty;

        /// <summary>
        /// The base Button parses the element first, so Actions is already filled before the
        /// product lookup below. The sale-type, hide and tag logic only runs when an action holds a
        /// non-empty product code and both the ProductDb session entry and the product exist;
        /// otherwise the button keeps the defaults set here.
        /// </summary>
        public ProductButton(XElement button, Screen parent, XDocument originalXDoc) : base(button, parent, originalXDoc)
        {
            IsTextB1Enabled = false;
            IsTextB2Enabled = false;
            IsTextB3Enabled = false;
            ShowPrice = false;

            ProductPrice = string.Empty;

            IsSoldOut = false;
            ProductSaleTypeDifferentFromEntered = false;
            BlockProductWithDifferentSaleType = false;

            DeliOfTheDayActive = false;
            IsTimeRestricted = false;

            // Copied once at construction; VisibilitySoldOut compares this value against "HIDE".
            ProductOutageDisplay = Global.ProductOutageDisplayMode;

            // The parameter key is not fixed but is read from the shared context, and only the
            // first action whose parameters contain it is used.
            var itAction = Actions.FirstOrDefault(action => (action.WorkflowParameters != null
                                                            && action.WorkflowParameters.ContainsKey(Global.SharedContext.Get("KEY_PRODUCT_CODE"))));
            if (itAction != null)
            {
                string productCode = itAction.WorkflowParameters[Global.SharedContext.Get("KEY_PRODUCT_CODE")];
                if(!string.IsNullOrEmpty(productCode))
                {
                    ProductCode = productCode;

                    ProductDb db = Global.Session.Get("ProductDb") as ProductDb;
                    if (db != null)
                    {
                        Product product = db[productCode];

                        if (product != null)
                        {
                            // For a value meal, the first component whose availability allows
                            // exactly one sale type decides the meal's type, and the meal
                            // product's availability flags are set to match. Components available
                            // for both types or for neither are skipped. Example: components
                            // [both, take-out only, eat-in only] give TAKEOUT, because the loop
                            // breaks at the second component.
                            if (product.Class == ProductClass.Value_Meal)
                            {
                                foreach (var component in product.Composition)
                                {
                                    Product p = db[component.ProductCode];

                                    if (p != null && p.AvailabilityBySaleType != null)
                                    {
                                        if (p.AvailabilityBySaleType.EatIn && !p.AvailabilityBySaleType.TakeOut)
                                        {
                                            product.AvailabilityBySaleType.EatIn = true;
                                            product.AvailabilityBySaleType.TakeOut = false;
                                            ProductSaleType = "EATIN";
                                            break;
                                        }
                                        else if (!p.AvailabilityBySaleType.EatIn && p.AvailabilityBySaleType.TakeOut)
                                        {
                                            product.AvailabilityBySaleType.EatIn = false;
                                            product.AvailabilityBySaleType.TakeOut = true;
                                            ProductSaleType = "TAKEOUT";
                                            break;
                                        }
                                    }
                                }
                            }

                            // Reached for non-meals, or for meals where no component allows a
                            // single type. EatIn only gives EATIN, TakeOut only gives TAKEOUT, and
                            // both, neither or missing availability give an empty string.
                            if (string.IsNullOrEmpty(ProductSaleType))
                            {
                                if (product.AvailabilityBySaleType != null && product.AvailabilityBySaleType.EatIn && !product.AvailabilityBySaleType.TakeOut)
                                {
                                    ProductSaleType = "EATIN";
                                }
                                else if (product.AvailabilityBySaleType != null && !product.AvailabilityBySaleType.EatIn && product.AvailabilityBySaleType.TakeOut)
                                {
                                    ProductSaleType = "TAKEOUT";
                                }
                                else
                                {
                                    ProductSaleType = String.Empty;
                                }
                            }

                            IsLimitedPromotion = product.LimitedTimeDiscount;

                            // The checks form an else-if chain, so only the first failing reason
                            // is logged. Hide is only ever set to true here and is never cleared.
                            if (product.StatusCode != ProductStatusCode.Active)
                            {
                                LogHelper.Log.DebugFormat("Product Code #{0} is not Active, button will be hidden", product.Code);
                                Hide = true;
                            }
                            else if (!product.Salable)
                            {
                                LogHelper.Log.DebugFormat("Product Code #{0} is not Salable, button will be hidden", product.Code);
                                Hide = true;
                            }
                            else if (!product.Distribution.Points.Contains("CSO"))
                            {
                                LogHelper.Log.DebugFormat("Product Code #{0} is unavailable to CSO distribution point, button will be hidden", product.Code);
                                Hide = true;
                            }
                            else if (ProductDb.IsProductDisabledForAllSalesType(product.Code))
                            {
                                LogHelper.Log.DebugFormat("Product Code #{0} (or one of its composition) sales type is set to 'false' for EatIn and TakeOut, button will be hidden", product.Code);
                                Hide = true;
                            }

                            // Any tag equal to CUSTOMER_CHOICE_MEAL marks the button; with no tags
                            // the flag keeps its false default.
                            if (product.Tags != null && product.Tags.Count > 0)
                            {
                                IsCCMButton = product.Tags.Any(t => t.tag == "CUSTOMER_CHOICE_MEAL");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a button for a global promotion instead of a catalog product. ProductCode holds
        /// the promotion id as text, and none of the XML-path sale-type or hide logic runs.
        /// </summary>
        public ProductButton(PromoProductInformation promoProductInformation, string promoInfoIcon)
        {
            ProductCode = promoProductInformation.ProductData.PromotionId.ToString();
            PromoProductInformation = promoProductInformation;
            IsProductButtonGlobalPromotion = true;
            IsPromotionValid = true;
            ShowNutrition = false;
            ShowPromoInfoIcon = !string.IsNullOrEmpty(promoInfoIcon);
            if (ShowPromoInfoIcon)
            {
                PromoInfoIcon = promoInfoIcon;
            }
            // When the promotion carries no image, the promotion id is tried as a product code in
            // the ProductDb. If a product is found, its dimension image name, with symbols
            // translated, is written into the promotion data object itself.
            if(string.IsNullOrEmpty(PromoProductInformation.ProductData.Image) && !string.IsNullOrEmpty(ProductCode))
            {
                Product product = NewPOSHelper.ProductDb[ProductCode];

                if (product != null)
                {
                    PromoProductInformation.ProductData.Image = FormatHelper.TranslateSymbols(product.Images.DimensionImageName);
                }
            }
            IsSoldOut = false;
            ProductOutageDisplay = Global.ProductOutageDisplayMode;
        }

        private string _defaultLanguageTitle;
        /// <summary>
        /// A non-empty TitleAlreadyTranslated short-circuits all processing. Otherwise the base
        /// title loses each \b1, \b2 and \b3 marker, setting the matching IsTextB flag, and every
        /// \$ is replaced by ProductPrice. Example: base title "Big\b2 Menu \$" with ProductPrice
        /// "4.20" sets IsTextB2Enabled and returns "Big Menu 4.20".
        /// </summary>
        public override string TranslatedTitle
        {
            get
            {
                if(!string.IsNullOrEmpty(TitleAlreadyTranslated))
                {
                    return TitleAlreadyTranslated;
                }

                string toReturn = base.TranslatedTitle;
                if (toReturn.IndexOf("\\b1") != -1)
                {
                    IsTextB1Enabled = true;
                    toReturn = toReturn.Replace("\\b1", "");
                }

                if (toReturn.IndexOf("\\b2") != -1)
                {
                    IsTextB2Enabled = true;
                    toReturn = toReturn.Replace("\\b2", "");
                }

                if (toReturn.IndexOf("\\b3") != -1)
                {
                    IsTextB3Enabled = true;
                    toReturn = toReturn.Replace("\\b3", "");
                }

                // An empty or null result is returned unchanged. A null ProductPrice removes the
                // \$ token, as String.Replace does when the new value is null.
                return (string.IsNullOrEmpty(toReturn) ? toReturn : toReturn.Replace("\\$", this.ProductPrice));
            }

            set
            {
                base.TranslatedTitle = value;
            }
        }

        /// <summary>
        /// An explicitly set value wins. Otherwise the translation for the configured default
        /// language is looked up on each read, and an empty string is returned when the language or
        /// its translation is missing.
        /// </summary>
        public string DefaultLanguageTitle
        {
            get
            {
                if (!string.IsNullOrEmpty(_defaultLanguageTitle))
                {
                    return _defaultLanguageTitle;
                }

                string defaultLanguage = FormatHelper.GetDefaultLanguage();

                if (!string.IsNullOrEmpty(defaultLanguage) && TitleTranslationsByLanguage.ContainsKey(defaultLanguage))
                {
                    // Return translation in the default language setting in the config file.
                    return TitleTranslationsByLanguage[defaultLanguage];
                }

                return "";
            }
            set
            {
                _defaultLanguageTitle = value;
            }
        }

        private bool showPrice = false;
        /// <summary>
        /// The stored flag is only one condition. The price also requires the button not to be sold
        /// out or time restricted and ProductPrice to be non-empty. The title for the current
        /// session language (or the untranslated title when no translation exists) must also lack
        /// \$, since such a title already shows the price inline. Any exception while reading is
        /// logged and gives false.
        /// </summary>
        public bool ShowPrice
        {
            get
            {
                try
                {
                    string translatedTitle;

                    string currentLanguage = Global.Session["CurrentLanguage"] as string;
                    if (TitleTranslationsByLanguage.ContainsKey(currentLanguage))
                    {
                        translatedTitle = TitleTranslationsByLanguage[currentLanguage];
                    }
                    else
                    {
                        translatedTitle = UntranslatedTitle;
                    }

                    bool show = (!IsSoldOut && !IsTimeRestricted && !translatedTitle.Contains(@"\$") &&
                           !string.IsNullOrEmpty(ProductPrice) && showPrice);
                    return show;
                }
                catch (Exception ex)
                {
                    LogHelper.Log.ErrorFormat("Exception in ProductButton.ShowPrice getter: {0}", ex.ToString());
                    return false;
                }
            }

            set
            {
                showPrice = value;
                RaisePropertyChanged("ShowPrice");
            }
        }

        public bool IsLimitedPromotion { get; set; }

        private string productPrice = null;
        /// <summary>
        /// Empty in the catalog constructors; TranslatedTitle substitutes it for \$, and ShowPrice
        /// requires it to be non-empty.
        /// </summary>
        public string ProductPrice
        {
            get
            {
                return productPrice;
            }

            set
            {
                productPrice = value;
                RaisePropertyChanged("ProductPrice");

                // Trigger re-translation of TranslatedTitle
                RaisePropertyChanged("TranslatedTitle");
            }
        }

        /// <summary>
        /// True for any non-null, non-empty CalorieCount.
        /// </summary>
        public bool ShowCalorieCount
        {
            get
            {
                return CalorieCount != null && CalorieCount != String.Empty;
            }
        }

        private string calorieCount = null;
        public string CalorieCount
        {
            get
            {
                return calorieCount;
            }

            set
            {
                calorieCount = value;
                RaisePropertyChanged("CalorieCount");
            }
        }

        private string energySuffix = null;
        public string EnergySuffix
        {
            get
            {
                return energySuffix;
            }

            set
            {
                energySuffix = value;
                RaisePropertyChanged("EnergySuffix");
            }
        }

        private string calorieText = null;
        public string CalorieText
        {
            get
            {
                return calorieText;
            }

            set
            {
                calorieText = value;
                RaisePropertyChanged("CalorieText");
            }
        }

        private bool showNutrition = false;
        public bool ShowNutrition
        {
            get
            {
                return showNutrition;
            }

            set
            {
                showNutrition = value;
                RaisePropertyChanged("ShowNutrition");
            }
        }

        private string nutritionIcon = null;
        public string NutritionIcon
        {
            get
            {
                return nutritionIcon;
            }

            set
            {
                nutritionIcon = value;
                RaisePropertyChanged("NutritionIcon");
            }
        }

        private string productCode = null;
        [XmlAttribute]
        public string ProductCode
        {
            // While DeliOfTheDayActive is true the getter returns DeliOfTheDayProductCode, but the
            // setter always writes the stored code, so turning deli mode off brings the configured
            // code back. XmlSerializer reads this getter, so serialization writes the deli code
            // while that mode is active.
            get
            {
                if (DeliOfTheDayActive == true)
                    return DeliOfTheDayProductCode;
                else
                    return productCode;
            }

            set
            {
                productCode = value;
                RaisePropertyChanged("ProductCode");
            }
        }

        private bool isSoldOut = false;
        public bool IsSoldOut
        {
            get
            {
                return isSoldOut;
            }

            // ShowPrice and VisibilitySoldOut are computed from this flag, so their changes are
            // raised as well.
            set
            {
                isSoldOut = value;
                RaisePropertyChanged("IsSoldOut");
                RaisePropertyChanged("ShowPrice");
                RaisePropertyChanged("VisibilitySoldOut");
            }
        }
 
        private bool _productSaleTypeDifferentFromEntered = false;
        public bool ProductSaleTypeDifferentFromEntered
        {
            get { return _productSaleTypeDifferentFromEntered; }
            set 
            {
                _productSaleTypeDifferentFromEntered = value;
                RaisePropertyChanged("ProductSaleTypeDifferentFromEntered");
            }
        }
         
        private string _productSaleType;
        public string ProductSaleType
        {
            get { return _productSaleType; }
            set 
            { 
                _productSaleType = value;
                RaisePropertyChanged("ProductSaleType");
            }
        }

        private bool _blockProductWithDifferentSaleType = false;
        public bool BlockProductWithDifferentSaleType
        {
            get { return _blockProductWithDifferentSaleType; }
            set 
            { 
                _blockProductWithDifferentSaleType = value;
                RaisePropertyChanged("BlockProductWithDifferentSaleType");
            }
        }

        private string _productSaleTypeMessage;
        public string ProductSaleTypeMessage
        {
            get { return _productSaleTypeMessage; }
            set 
            { 
                _productSaleTypeMessage = value;
                RaisePropertyChanged("ProductSaleTypeMessage");
            }
        }

        private string _productOutageDisplay = null;
        public string ProductOutageDisplay
        {
            get
            {
                return _productOutageDisplay;
            }
            set
            {
                _productOutageDisplay = value;
                RaisePropertyChanged("ProductOutageDisplay");
            }
        }

        private Visibility _visibilitySoldOut;
        /// <summary>
        /// Computed on every read. It is Collapsed only when the button is sold out and
        /// ProductOutageDisplay is exactly "HIDE" (case-sensitive), and Visible otherwise. A value
        /// given to the setter is overwritten by the next read.
        /// </summary>
        public Visibility VisibilitySoldOut
        {
            get
            {
                if(isSoldOut && string.Equals(ProductOutageDisplay, "HIDE"))
                {
                    _visibilitySoldOut = System.Windows.Visibility.Collapsed;
                    return _visibilitySoldOut;
                }

                _visibilitySoldOut = System.Windows.Visibility.Visible;
                return _visibilitySoldOut;
            }
            set
            {
                _visibilitySoldOut = value;
                RaisePropertyChanged("VisibilitySoldOut");
            }
        }

        private bool deliOfTheDayActive = false;
        public bool DeliOfTheDayActive
        {
            get
            {
                return deliOfTheDayActive;
            }
            // ProductCode and ExecuteOnClickAction both branch on this flag.
            set
            {
                deliOfTheDayActive = value;
                RaisePropertyChanged("DeliOfTheDayActive");
                RaisePropertyChanged("DeliOfTheDayColor");
            }
        }

        private string deliOfTheDayText = null;
        public string DeliOfTheDayText
        {
            get
            {
                return deliOfTheDayText;
            }
            // The incoming value goes through Translate_I18N before being stored, so the getter
            // returns the translated text rather than the value that was set.
            set
            {
                deliOfTheDayText = FormatHelper.Translate_I18N(value);
                // The event names this property.
                RaisePropertyChanged("DeliOfTheDayText");
            }
        }

        private string deliOfTheDayColor = null;
        public string DeliOfTheDayColor
        {
            get
            {
                // Falls back to a fixed color string when no color has been set.
                return deliOfTheDayColor ?? "#FF0000";
            }
            set
            {
                // The raw value is resolved through the inherited LookUpColor, with the same
                // fallback string the getter uses.
                deliOfTheDayColor = LookUpColor(value, "#FF0000");
                RaisePropertyChanged("DeliOfTheDayColor");
            }
        }

        private string deliOfTheDayProductCode = null;
        public string DeliOfTheDayProductCode
        {
            get
            {
                return deliOfTheDayProductCode;
            }
            // ProductCode is also raised because its getter returns this code while
            // DeliOfTheDayActive is true.
            set
            {
                deliOfTheDayProductCode = value;
                RaisePropertyChanged("DeliOfTheDayProductCode");
                RaisePropertyChanged("ProductCode");
            }
        }

        private ICommand _showNutritionCommand;
        public ICommand ShowNutritionCommand
        {
            get
            {
                return _showNutritionCommand;
            }
            set
            {
                _showNutritionCommand = value;
                RaisePropertyChanged("ShowNutritionCommand");
            }
        }

        /// <summary>
        /// The three IsTextB flags are set to true by the TranslatedTitle getter when it finds the
        /// matching marker, and are cleared only by the constructors. They therefore reflect the
        /// title only after it has been read.
        /// </summary>
        public bool IsTextB1Enabled { get; set; }

        public bool IsTextB2Enabled { get; set; }

        public bool IsTextB3Enabled { get; set; }

        private bool _increaseImages = false;

        public bool IncreaseImages
        {
            get
            {
                return _increaseImages;
            }
            set
            {
                _increaseImages = value;
                RaisePropertyChanged("IncreaseImages");
            }
        }

        private bool _isTimeRestricted = false;
        public bool IsTimeRestricted
        {
            get
            {
                return _isTimeRestricted;
            }
            // ShowPrice reads this flag, so its change is raised too.
            set
            {
                _isTimeRestricted = value;
                RaisePropertyChanged("IsTimeRestricted");
                RaisePropertyChanged("ShowPrice");
            }
        }

        private string _timeRestrictionsAvailablePeriod;
        public string TimeRestrictionsAvailablePeriod
        {
            get
            {
                return _timeRestrictionsAvailablePeriod;
            }
            set
            {
                _timeRestrictionsAvailablePeriod = value;
                RaisePropertyChanged("TimeRestrictionsAvailablePeriod");
            }
        }

        private string _timeRestrictionsProductCode;
        public string TimeRestrictionsProductCode
        {
            get
            {
                return _timeRestrictionsProductCode;
            }
            set
            {
                _timeRestrictionsProductCode = value;
                RaisePropertyChanged("TimeRestrictionsProductCode");
                RaisePropertyChanged("ProductCode");
            }
        }

        /// <summary>
        /// TranslatedTitle is also raised so the title binding is read again when the size changes.
        /// </summary>
        public int AdjustedFontSize
        {
            get
            {
                return _adjustedFontSize;
            }
            set
            {
                _adjustedFontSize = value;
                RaisePropertyChanged("AdjustedFontSize");
                RaisePropertyChanged("TranslatedTitle");
            }
        }

        private bool _hasAllergenItems;
        public bool HasAllergenItems
        {
            get
            {
                return _hasAllergenItems;
            }
            set
            {
                _hasAllergenItems = value;
                RaisePropertyChanged("HasAllergenItems");
            }
        }

        private bool _hasSignaledAllergenItems;
        public bool HasSignaledAllergenItems
        {
            get
            {
                return _hasSignaledAllergenItems;
            }
            set
            {
                _hasSignaledAllergenItems = value;
                RaisePropertyChanged("HasSignaledAllergenItems");
            }
        }
        public string AllergenText
        {
            get
            {
                return _allergenText;
            }
            set
            {
                _allergenText = value;
                RaisePropertyChanged("AllergenText");
            }
        }

        private PromoProductInformation _promoProductInformation;
        public PromoProductInformation PromoProductInformation
        {
            get
            {
                return _promoProductInformation;
            }
            set
            {
                _promoProductInformation = value;
                RaisePropertyChanged("PromoProductInformation");
            }
        }

        /// <summary>
        /// Set to true by the promotion constructor; the XML constructor leaves it false.
        /// </summary>
        private bool _isProductButtonGlobalPromotion = false;
        public bool IsProductButtonGlobalPromotion
        {
            get
            {
                return _isProductButtonGlobalPromotion;
            }
            set
            {
                _isProductButtonGlobalPromotion = value;
                RaisePropertyChanged("IsProductButtonGlobalPromotion");
            }
        }

        private bool _isPromotionValid;
        public bool IsPromotionValid
        {
            get
            {
                return _isPromotionValid;
            }
            set
            {
                _isPromotionValid = value;
                RaisePropertyChanged("IsPromotionValid");
            }
        }

        private bool _isCCMButton = false;
        public bool IsCCMButton
        {
            get
            {
                return _isCCMButton;
            }
            set
            {
                _isCCMButton = value;
                RaisePropertyChanged("IsCCMButton");
            }
        }

        private bool _showPromoInfoIcon;
        public bool ShowPromoInfoIcon
        {
            get
            {
                return _showPromoInfoIcon;
            }
            set
            {
                _showPromoInfoIcon = value;
                RaisePropertyChanged("ShowPromoInfoIcon");
            }
        }

        private string _promoInfoIcon;
        public string PromoInfoIcon
        {
            get
            {
                return _promoInfoIcon;
            }
            set
            {
                _promoInfoIcon = value;
                RaisePropertyChanged("PromoInfoIcon");
            }
        }

        private ICommand _showPromotionInfoCommand;
        public ICommand ShowPromotionInfoCommand
        {
            get
            {
                return _showPromotionInfoCommand;
            }
            set
            {
                _showPromotionInfoCommand = value;
                RaisePropertyChanged("ShowPromotionInfoCommand");
            }
        }

        /// <summary>
        /// When non-empty, TranslatedTitle returns this text verbatim, skipping marker removal and
        /// price substitution, so the IsTextB flags are not updated.
        /// </summary>
        private string _titleAlreadyTranslated;
        public string TitleAlreadyTranslated
        {
            get
            {
                return _titleAlreadyTranslated;
            }
            set
            {
                _titleAlreadyTranslated = value;
                RaisePropertyChanged("TitleAlreadyTranslated");
            }
        }

        /// <summary>
        /// Builds a new button through the parameterless constructor and copies its layout, title,
        /// price, sale-type, visibility and time-restriction values. Both translation dictionaries
        /// are copied into fresh dictionaries, so later edits to one button's tables do not reach
        /// the other. Members not listed, such as ProductCode and the calorie, nutrition, allergen,
        /// deli and promotion values, keep the parameterless defaults.
        /// </summary>
        public override object Clone()
        {
            Dictionary<string, string> t = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kv in TitleTranslationsByLanguage)
            {
                t.Add(kv.Key, kv.Value);
            }

            Dictionary<string, string> it = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kv in ImageNameTranslated)
            {
                it.Add(kv.Key, kv.Value);
            }

            return new ProductButton
                       {
                           Number = this.Number,
                           UntranslatedTitle = this.UntranslatedTitle,
                           _defaultImageName = this._defaultImageName,
                           ColumnSpan = this.ColumnSpan,
                           ProductPrice = this.ProductPrice,
                           IsSoldOut = this.IsSoldOut,
                           ProductSaleType = this.ProductSaleType,
                           BlockProductWithDifferentSaleType = this.BlockProductWithDifferentSaleType,
                           IsLimitedPromotion = this.IsLimitedPromotion,
                           RowSpan = this.RowSpan,
                           // NOTE: This is a deep clone, because the actions will be updated to execute another step.
                           Actions = this.Actions.Select(a => a.Clone() as ButtonAction).ToList(),
                           TitleTranslationsByLanguage = t,
                           ImageNameTranslated = it,
                           Hide = this.Hide,
                           IsTimeRestricted = this.IsTimeRestricted
                       };
        }

        /// <summary>
        /// Runs the workflow of the first OnClick action and does nothing when there is none. In
        /// deli mode the parameters are copied into a new dictionary and the product-code entry, if
        /// present, is replaced with DeliOfTheDayProductCode, so the configured action keeps its
        /// own code. Example: parameters {code key: "100"} with deli code "200" run the workflow
        /// with "200", while the action still holds "100".
        /// </summary>
        public override void ExecuteOnClickAction()
        {
            // assumption: there is only one onClick action per product button
            ButtonAction action = this.Actions.Where(a => a.Type == ActionType.OnClick).FirstOrDefault();
            if (action != null)
            {
                if (this.DeliOfTheDayActive)
                {
                    Dictionary<string, string> newWorkflowParameters = action.WorkflowParameters.ToDictionary(k => k.Key, v => v.Value);

                    string productCodeParameterIdentifier = Global.SharedContext.Get("KEY_PRODUCT_CODE");
                    if (newWorkflowParameters.ContainsKey(productCodeParameterIdentifier))
                    {
                        newWorkflowParameters[productCodeParameterIdentifier] = this.DeliOfTheDayProductCode.ToString();
                    }

                    NewPOSHelper.ExecuteWorkflowByName(action.Workflow, newWorkflowParameters);
                }
                else
                {
                    NewPOSHelper.ExecuteWorkflowByName(action.Workflow, action.WorkflowParameters);
                }
            }
        }

        private bool _isNoThanksButton = false;

        public bool IsNoThanksButton
        {
            get
            {
                return _isNoThanksButton;
            }
            set
            {
                _isNoThanksButton = value;
                RaisePropertyChanged("IsNoThanksButton");
            }
        }

    }
}
