/*
 * Builds a bindable product-selection button from an XML item element and exposes its display
 * state to a WPF view through INotifyPropertyChanged. FromEvent parses the attributes, translates
 * the title and product name, and returns the populated object, or null when there is no
 * productCode. Several getters are derived rather than stored: IsTimeRestricted and ShowPrice fall
 * to false once IsSoldOut is set, ShowNutrition depends on NutritionIcon, and
 * ProductPriceAndCaloies is rebuilt by the ProductPrice and CalorieText setters. Setters that
 * affect a derived value also raise change notifications for it, so bindings refresh.
 * ExecuteOnClickAction runs the workflow attached through the Action child element.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;
using System.Collections.Generic;
using SYROTO.Common;
using static SYROTO.Common.Constants;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Configuration.Entities;
using System.Windows.Input;
using System.Windows;

namespace SYROTO.NewPOS.Entities.BYB
{
    public class ProductSelectionLANRARELButton: INotifyPropertyChanged
    {
        //Products
        private string _productCode;
        private string _productName = string.Empty;
        private string _title;
        private string _imageName;
        private bool _isTimeRestricted;
        private string _timeRestrictionsAvailablePeriod;
        private bool _showNutrition;
        private string _nutritionIcon;
        private bool _showPrice;
        private string _calorieCount = string.Empty;
        private string calorieText;
        /// <summary>
        /// Combined label text, written only by the ProductPrice and CalorieText setters; ShowPrice
        /// treats a null or empty value here as nothing to show.
        /// </summary>
        private string _productPriceAndCaloies;
        private string _productPrice = string.Empty;
        private ICommand _showNutritionCommand;
        private ICommand _createOrReviewCommand;
        private bool _isSoldOut;
        private string _buttonCreateOrReviewText = string.Empty;
        private bool _hasAllergenItems;
        private bool _hasSignaledAllergenItems;
        private string _allergenText = string.Empty;

        /// <summary>
        /// Returns null when the element has no productCode attribute, so callers must check the
        /// result before using it.
        /// </summary>
        public static ProductSelectionLANRARELButton FromEvent(XElement itemElement)
        {
            var productCodeAttr = itemElement.Attribute("productCode");

            if (productCodeAttr == null)
                return null;

            // The optional Action child supplies the ButtonAction used later by
            // ExecuteOnClickAction; without it ButtonAction stays null and a click runs nothing.
            var buttonActionElement = itemElement.Element("Action");

            // Boolean attributes that are present go through bool.Parse, which throws
            // FormatException on anything other than true or false; missing ones become false, and
            // missing text attributes become empty strings. Because ProductPrice is assigned while
            // CalorieText is still unset, a non-empty price alone becomes ProductPriceAndCaloies.
            // AllergenText is the translation of the CSO_ALLERGENS_ALERT_TEXT key, the same for
            // every button.
            var productButton = new ProductSelectionLANRARELButton
            {
                ProductCode = itemElement.Attribute("productCode").Value,
                ProductName = itemElement.Attribute("productName") != null ? itemElement.Attribute("productName").Value : string.Empty,
                IsCustomized = itemElement.Attribute("isCustomized") != null && bool.Parse(itemElement.Attribute("isCustomized").Value),
                ShowPrice = itemElement.Attribute("showPrice") != null && bool.Parse(itemElement.Attribute("showPrice").Value),
                ProductPrice = itemElement.Attribute("productPrice") != null ? itemElement.Attribute("productPrice").Value : string.Empty,
                Title = itemElement.Attribute("title") != null ? itemElement.Attribute("title").Value : string.Empty,
                ImageName = itemElement.Attribute("image") != null ? itemElement.Attribute("image").Value : string.Empty,
                ShowNutrition = itemElement.Attribute("showNutrition") != null && bool.Parse(itemElement.Attribute("showNutrition").Value),
                CalorieCount = itemElement.Attribute("totalCalories") != null ? itemElement.Attribute("totalCalories").Value : string.Empty,
                ButtonAction = buttonActionElement != null ? new ButtonAction(buttonActionElement) : null,
                IsTimeRestricted = itemElement.Attribute("isProductRestricted") != null && bool.Parse(itemElement.Attribute("isProductRestricted").Value),
                TimeRestrictionsAvailablePeriod = itemElement.Attribute("timeRestrictionsPeriod") != null ? itemElement.Attribute("timeRestrictionsPeriod").Value : string.Empty,
                HasAllergenItems = itemElement.Attribute("hasAllergens") != null && bool.Parse(itemElement.Attribute("hasAllergens").Value),
                HasSignaledAllergenItems = itemElement.Attribute("hasSignaledAllergens") != null && bool.Parse(itemElement.Attribute("hasSignaledAllergens").Value),
                AllergenText = String.Format(FormatHelper.Translate_I18N("CSO_ALLERGENS_ALERT_TEXT")),
            };

            // The raw title serves as the translation key, and the translated text is then used as
            // a format string with the raw title passed as argument {0}, so a translation can
            // embed the original title.
            productButton.Title = String.Format(FormatHelper.Translate_I18N(productButton.Title), productButton.Title);
            // The product name only gets symbol translation, not a key lookup.
            productButton.ProductName = FormatHelper.TranslateSymbols(productButton.ProductName);
            return productButton;
        }

        public string ProductCode
        {
            get
            {
                return _productCode;
            }
            set
            {
                _productCode = value;
                RaisePropertyChanged("ProductCode");
            }
        }

        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                _productName = value;
                RaisePropertyChanged("ProductName");
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public string ImageName
        {
            get
            {
                return _imageName;
            }
            set
            {
                _imageName = value;
                RaisePropertyChanged("Image");
            }
        }

        public bool IsTimeRestricted
        {
            get
            {
                // A restriction is reported only while the product is not sold out; the IsSoldOut
                // setter re-raises this property so the view updates when that changes.
                if (IsSoldOut == false && _isTimeRestricted == true)
                {
                    return true;
                }
                return false;
            }
            set
            {
                _isTimeRestricted = value;
                RaisePropertyChanged("IsTimeRestricted");
            }
        }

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

        public bool ShowNutrition
        {
            get
            {
                // Only an exact empty string hides nutrition; the icon field starts as null, which
                // does not match, so until NutritionIcon is set the stored flag decides.
                if (NutritionIcon == string.Empty)
                {
                    return false;
                }
                return _showNutrition;
            }
            set
            {
                _showNutrition = value;
                RaisePropertyChanged("ShowNutrition");
            }
        }

        public string NutritionIcon
        {
            get
            {
                return _nutritionIcon;
            }
            set
            {
                _nutritionIcon = value;
                RaisePropertyChanged("NutritionIcon");
                // ShowNutrition is computed from the icon, so bindings on it are told to re-read
                // as well.
                RaisePropertyChanged("ShowNutrition");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, filled from the isCustomized attribute.
        /// </summary>
        public bool IsCustomized { get; set; }

        public bool ShowPrice
        {
            get
            {
                // All three conditions must hold: not sold out, a non-empty combined price and
                // calorie text, and the flag read from the XML.
                return !IsSoldOut && !String.IsNullOrEmpty(ProductPriceAndCaloies) && _showPrice;
            }
            set
            {
                _showPrice = value;
                RaisePropertyChanged("ShowPrice");
            }
        }


        public string CalorieCount
        {
            get
            {
                return _calorieCount;
            }
            set
            {
                _calorieCount = value;
            }
        }

        public string CalorieText
        {
            get
            {
                return calorieText;
            }
            set
            {
                calorieText = value;
                // Setting calorie text rebuilds the combined label: with price 3.99 and text 540
                // Cal it becomes "3.99 | 540 Cal", and with no price it is just the calorie text.
                // An empty value leaves ProductPriceAndCaloies as it was.
                if (value != string.Empty)
                {
                    if (!String.IsNullOrEmpty(ProductPrice))
                    {
                        ProductPriceAndCaloies = ProductPrice + " | " + value;
                    }
                    else
                    {
                        ProductPriceAndCaloies = value;
                    }
                }
                RaisePropertyChanged("CalorieText");
            }
        }

        public string ProductPriceAndCaloies
        {
            get
            {
                return _productPriceAndCaloies;
            }
            set
            {
                _productPriceAndCaloies = value;
                RaisePropertyChanged("ProductPriceAndCaloies");
            }
        }

        public string ProductPrice
        {
            get
            {
                return _productPrice;
            }
            set
            {
                _productPrice = value;

                // Mirrors the CalorieText setter so the label comes out the same whichever of the
                // two is set last; an empty price keeps the previous combined text.
                if (value != string.Empty)
                {
                    if (!String.IsNullOrEmpty(CalorieText))
                    {
                        ProductPriceAndCaloies = value + " | " + CalorieText;
                    }
                    else
                    {
                        ProductPriceAndCaloies = value;
                    }
                }
                

            }
        }

        public ButtonAction ButtonAction
        {
            get;
            set;
        }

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

        public ICommand CreateOrReviewCommand
        {
            get
            {
                return _createOrReviewCommand;
            }
            set
            {
                _createOrReviewCommand = value;
                RaisePropertyChanged("CreateOrReviewCommand");
            }
        }

        public bool IsSoldOut
        {
            get
            {
                return _isSoldOut;
            }
            set
            {
                _isSoldOut = value;
                RaisePropertyChanged("IsSoldOut");
                // ShowPrice and IsTimeRestricted read IsSoldOut in their getters, so their
                // bindings are refreshed here too.
                RaisePropertyChanged("ShowPrice");
                RaisePropertyChanged("IsTimeRestricted");
            }
        }

        public string ButtonCreateOrReviewText
        {
            get
            {
                return _buttonCreateOrReviewText;
            }
            set
            {
                _buttonCreateOrReviewText = value;
                RaisePropertyChanged("ButtonCreateOrReviewText");
            }
        }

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

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // The event is raised only when at least one handler is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region HelperMethods

        public void ExecuteOnClickAction()
        {
            // Only an action of type OnClick runs; WorkflowParameters is cast to
            // Dictionary<string, string>, so any other runtime type throws InvalidCastException
            // here.
            if (ButtonAction != null && ButtonAction.Type == ActionType.OnClick)
            {
                NewPOSHelper.ExecuteWorkflowByName(ButtonAction.Workflow, (Dictionary<string, string>)ButtonAction.WorkflowParameters);
            }
        }
        #endregion
    }
}
