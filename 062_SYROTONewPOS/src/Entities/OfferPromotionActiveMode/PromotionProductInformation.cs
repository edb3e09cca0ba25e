namespace SYROTO.NewPOS.Entities.OfferPromotionActiveMode
{
    using System.Collections.Generic;
    using SYROTO.NewPOS.Common;
    using SYROTO.NewPOS.Entities.Products;

    /// <summary>
    /// Has information about the meal selection in the active promotion
    /// </summary>    
    public class PromoMealSelectionInfo
    {
        /// <summary>
        /// Gets or sets the Promotion Product Meal Selection
        /// </summary>
        public List<MealSelection> PromotionProductMealSelection { get; set; }

        /// <summary>
        /// Gets or sets the Offer Step Information
        /// </summary>
        public ActiveModeStepInformation.ActiveModeStep StepInformation { get; set; }

        /// <summary>
        /// Initializes a new instance of the PromoMealSelectionInfo class        
        /// </summary> 
        public PromoMealSelectionInfo()
        {            
        }
    }

    /// <summary>
    /// Has information about the product in the activemode
    /// </summary>
    public class PromoProductInformation
    {
        /// <summary>
        /// Initializes a new instance of the PromoProductInformation class
        /// </summary>
        /// <param name="productSteps">Indicates number of product steps</param>
        public PromoProductInformation(List<ActiveModeStepInformation.ActiveModeStep> productSteps, GlobalPromoProduct productData)
        {
            // This overload does not translate symbols or set ValidType, so ValidType is false.
            this.ProductStep = productSteps;
            this.ProductData = productData;
        }

        public PromoProductInformation(GlobalPromoProduct productData)
        {
            this.ProductData = productData;
            // The passed GlobalPromoProduct is changed in place. A null productData throws here.
            this.ProductData.Name = FormatHelper.TranslateSymbols(productData.Name);
            this.ProductData.ShortDescription = FormatHelper.TranslateSymbols(productData.ShortDescription);
            this.ProductData.LongDescription = FormatHelper.TranslateSymbols(productData.LongDescription);
            this.ValidType = true;
            // Suggestive-question, add-on, punch-card, checkout-dispenser and money-back types are
            // invalid, compared without regard to case.
            if (productData.Type != null)
            {
                if (productData.Type.ToLower() == "suggestivequestion"
                    || productData.Type.ToLower() == "addon"
                    || productData.Type.ToLower() == "punchcard"
                    || productData.Type.ToLower() == "checkoutdispenser"
                    || productData.Type.ToLower() == "moneyback")
                {
                    this.ValidType = false;
                }
            }
            // A rejection for the store, POD or sales channel also makes the promotion invalid.
            // Other causes leave it valid.
            if (productData.RejectionCause != null
                && (productData.RejectionCause.ToLower() == "invalidstore"
                || productData.RejectionCause.ToLower() == "invalidpod"                
                || productData.RejectionCause.ToLower() == "invalidsaleschannel"))
            {
                this.ValidType = false;
            }
        }

        /// <summary>
        /// Gets or sets the product step information
        /// </summary>
        public List<ActiveModeStepInformation.ActiveModeStep> ProductStep { get; set; }

        /// <summary>
        /// Gets or sets the information about the product type in promotion
        /// </summary>
        public GlobalPromoProduct ProductData { get; set; }
        /// <summary>
        /// True only when the product-data constructor found neither an excluded type nor a listed
        /// rejection cause.
        /// </summary>
        public bool ValidType { get; set; }
    }
}
