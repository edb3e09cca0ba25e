using System;
using System.Collections.Generic;
using System.Linq;
using SYROTO.NewPOS.Common;
using SYROTO.Common;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Entities.Products
{
    /// <summary>
    /// Small class specially used for the new Coupon Page structure, to hold data that isn't part of the ProductButton
    /// </summary>
    
    public class PromoProduct : Configuration.Entities.ProductButton
    {
        private const int FIELD_CODE = 0;
        private const int FIELD_NAME = 1;
        private const int FIELD_IMAGE = 2;
        private const int FIELD_PRICE = 3;
        private const int FIELD_NUTRITION = 4;
        private const int FIELD_CALORIES = 5;
        private const int FIELD_TIMERESTRICTIONS = 6;
        private const int FIELD_HASALLERGENS = 7;
        private const int FIELD_HASSIGNALEDALLERGENS = 8;

        public bool ShowPrice
        {
            get
            {
                return true;                
            }
        }

        public bool ProductCodeVisibility { get; set; }

        /// <summary>
        /// Used so that we don't have to call TranslateSymbols() for every label we show
        /// </summary>
        public string TranslatedTitle { get; set; }

        /// <summary>
        /// Obtained from the cache, so that we don't have to make a Local URL call for each Page for an item thas was deactivated
        /// </summary>
        public string SoldOutText { get; set; }

        /// <summary>
        /// Obtained from the Global.Config Element instead of being read from the config XML for each promotion (checked many times)
        /// </summary>
        public string NutritionIcon { get; set; }

        /// <summary>
        /// The message shown on the menu
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Indicates that the promotion has a complete, valid definition. This is validated during parse step.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// The option of the promotion that this object represents
        /// </summary>
        public int OptionIndex { get; set; }

        /// <summary>
        /// Indicates if this Option has Allergen Items
        /// </summary>
        public bool HasAllergenItems { get; set; }

        /// <summary>
        /// Indicates if this Option has Signaled Allergen Items
        /// </summary>
        public bool HasSignaledAllergenItems { get; set; }

        public string AllergenText { get; set; }

        /// <summary>
        /// Initiates the ProductButton object with information from a promotion definition string
        /// </summary>
        /// <param name="promotionDefinition">The promotion definition formatted string</param>
        /// <remarks>
        /// Currently the definition strings are composed with the following sintax: code:name:image:price[:showNutrition[:calories]]
        /// The sintax might change in the future, so the str should be parsed here, but might be changed to an parser function if we need to publish it
        /// </remarks>
        public PromoProduct(string promotionDefinition, int optionIndex)
        {
            // Split never returns an empty array, so a blank definition yields one empty code
            // field and continues as a valid promotion.
            var definitions = promotionDefinition.Split(':');

            // Fields are colon-separated in a fixed order:
            // code:name:image:price:nutrition:calories:timeRestrictions:hasAllergens:hasSignaledAllergens.
            // Trailing fields may be left out.
            if (definitions.Count() <= 0)
            {
                LogHelper.Log.ErrorFormat("Promotion option definition did not contain the expected number of fields. Got: '{0}'. This promotion will not be shown on-screen.", promotionDefinition, LogEventID.EventID.POSSYSTEM_BADXMLDATA);
                IsValid = false;
                return;
            }

            // Any bad field, such as a non-boolean nutrition flag, is logged and leaves IsValid
            // false, so the option is hidden instead of failing the page.
            try
            {

                this.ProductCode = FormatHelper.TranslateSymbols(definitions[FIELD_CODE]);

                if (definitions.Count() > FIELD_NAME)
                {
                    TranslatedTitle = FormatHelper.TranslateSymbols(definitions[FIELD_NAME]);
                }

                if (definitions.Count() > FIELD_IMAGE)
                {
                    this.ImageName = definitions[FIELD_IMAGE];
                }

                if (definitions.Count() > FIELD_PRICE)
                {
                    this.ProductPrice = FormatHelper.FormatCurrency(definitions[FIELD_PRICE]);
                }

                if (definitions.Count() > FIELD_NUTRITION)
                {
                    this.ShowNutrition = Convert.ToBoolean(definitions[FIELD_NUTRITION]);
                }

                if (definitions.Count() > FIELD_CALORIES)
                {
                    this.CalorieCount = FormatHelper.TranslateSymbols(definitions[FIELD_CALORIES]);
                }

                // Items in the session's delayed outage list are shown as sold out even when the
                // definition itself is complete.
                var dOutages = (List<string>)Global.Session.Get("DelayedProductOutages");

                if (dOutages != null)
                {
                    this.IsSoldOut = dOutages.Contains(ProductCode);
                }

                // A sold-out item never takes time restrictions, so IsTimeRestricted stays unset
                // for it.
                if (!this.IsSoldOut && definitions.Count() > FIELD_TIMERESTRICTIONS && definitions[FIELD_TIMERESTRICTIONS].Length > 0)
                {
                    this.IsTimeRestricted = true;
                    this.TimeRestrictionsAvailablePeriod = FormatHelper.TranslateSymbols(definitions[FIELD_TIMERESTRICTIONS]);
                    this.TimeRestrictionsAvailablePeriod = this.TimeRestrictionsAvailablePeriod.Replace('#', '|');
                    this.TimeRestrictionsAvailablePeriod = this.TimeRestrictionsAvailablePeriod.Replace('-', ':');
                    this.TimeRestrictionsAvailablePeriod = this.TimeRestrictionsAvailablePeriod.Replace('*', ',');
                }

                // Allergen support in Selections & Coupons

                if (definitions.Length > FIELD_HASALLERGENS)
                {
                    // Convert.ToBoolean accepts only "True"/"False" in any case. An empty value
                    // throws and marks the whole option invalid.
                    HasAllergenItems = Convert.ToBoolean(definitions[FIELD_HASALLERGENS]);
                }

                if (definitions.Length > FIELD_HASSIGNALEDALLERGENS)
                {
                    HasSignaledAllergenItems = Convert.ToBoolean(definitions[FIELD_HASSIGNALEDALLERGENS]);
                }

                this.AllergenText = string.Format(FormatHelper.Translate_I18N(Constants.I18NKeys.ALLERGEN_ACTIVES));

                this.SoldOutText = FormatHelper.Translate_I18N(Constants.I18NKeys.Item_SoldOutKey);
                this.ProductOutageDisplay = Global.ProductOutageDisplayMode;
                this.DeliOfTheDayActive = false;

                // IsValid is set only after every field above has parsed, so a thrown exception
                // leaves it false.
                this.IsValid = true;
                this.OptionIndex = optionIndex;
                this.NutritionIcon = Global.GetConfigUserInterface("nutritionalIconImage", "");

            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing fields of coupon option definition '{0}'. This promotion will not be shown on-screen. Error: {1}", promotionDefinition, e.ToString(), LogEventID.EventID.POSSYSTEM_BADXMLDATA);
                this.IsValid = false;
            }
        }

        /// <summary>
        /// Constructor for a ProductButton element that's part of a MenuPage
        /// </summary>
        /// <param name="element">The XElement ProductButton object</param>
        public PromoProduct(System.Xml.Linq.XElement element)
        {
            var attributeItem = element.Attribute("code");

            if (attributeItem != null)
            {
                this.ProductCode = FormatHelper.TranslateSymbols(attributeItem.Value);
            }

            attributeItem = element.Attribute("name");

            if (attributeItem != null)
            {
                this.TranslatedTitle = FormatHelper.TranslateSymbols(attributeItem.Value);
            }

            attributeItem = element.Attribute("price");

            if (attributeItem != null)
            {
                this.ProductPrice = FormatHelper.FormatCurrency(attributeItem.Value);
            }

            attributeItem = element.Attribute("image");

            if (attributeItem != null)
            {
                this.ImageName = FormatHelper.TranslateSymbols(attributeItem.Value);
            }
        }
    }
}
