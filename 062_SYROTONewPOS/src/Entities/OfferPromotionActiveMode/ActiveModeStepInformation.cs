/*
 * Describes the steps of an active-mode deal and ties them to either a promotion ID or an offer
 * ID. A nested data-contract step type carries product codes, quantities and price limits.
 */
using SYROTO.NewPOS.Entities.Products.MealSelection;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SYROTO.NewPOS.Entities.OfferPromotionActiveMode
{
    public class ActiveModeStepInformation
    {
        /// <summary>
        /// The same dealID goes into PromotionID when isPromotion is true and into OfferID
        /// otherwise; the other ID stays null.
        /// </summary>
        public ActiveModeStepInformation(List<ActiveModeStep> stepCollection, string dealID, bool isPromotion)
        {
            ActiveModeStepCollection = stepCollection;
            if (isPromotion)
                PromotionID = dealID;
            else
                OfferID = dealID;
        }

        /// <summary>
        /// Leaves the step collection and both IDs null.
        /// </summary>
        public ActiveModeStepInformation()
        {
        }

        public List<ActiveModeStep> ActiveModeStepCollection { get; set; }
        public string PromotionID { get; set; }
        public string OfferID { get; set; }

        /// <summary>
        /// Only DataMember properties are serialized. PromoMealSelection, SizeSelection and
        /// HasProductWithAutoChoice are left out and keep their defaults after deserialization.
        /// </summary>
        [DataContract]
        public class ActiveModeStep
        {
            [DataMember]
            public int StepNumber { get; set; }
            [DataMember]
            public List<int> ProductCodes { get; set; }
            [DataMember]
            public bool SameCode { get; set; }
            /// <summary>
            /// Nullable, so a missing value stays distinct from zero; MaxUnitPriceStep below works
            /// the same way.
            /// </summary>
            [DataMember]
            public int? CodesStep { get; set; }
            [DataMember]
            public int Quantity { get; set; }
            [DataMember]
            public List<double> ProductPrices { get; set; }
            [DataMember]
            public int MinQuantity { get; set; }
            [DataMember]
            public double MinUnitPrice { get; set; }
            [DataMember]
            public int MinUnitPriceStep { get; set; }
            [DataMember]
            public double MaxUnitPrice { get; set; }
            [DataMember]
            public int? MaxUnitPriceStep { get; set; }
            [DataMember]
            public string SizeSelectionProducts { get; set; }
            public List<PromoMealSelectionInfo> PromoMealSelection { get; set; }
            public List<Product> SizeSelection { get; set; }
            public bool HasProductWithAutoChoice { get; set; }
        }
    }
}
