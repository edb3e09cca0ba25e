using System;
using System.Collections.Generic;
using System.Linq;
using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Conditions;

namespace PromotionEngine.Core.Actions
{
    /// <summary>
    /// SetSaleDiscount action
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Runtime.Serialization.DataContract(Name = "SetSaleDiscount")]
    public class SetSaleDiscountAction : PromotionAction
    {
        /// <summary>
        /// A DiscountLimit of 0 means the sale discount has no cap.
        /// </summary>
        public SetSaleDiscountAction()
        {
            this.DiscountLimit = 0.0m;
        }

        /// <summary>
        /// Gets and sets the amount of discount
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discount")]
        [System.Xml.Serialization.XmlAttribute("discount")]
        public string Discount { get; set; }

        /// <summary>
        /// Gets and sets the discount limitation 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [System.Xml.Serialization.XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }

        internal override IEnumerable<PromotionActionResponse> ApplyAction(InternalState state)
        {
            var resp = new List<PromotionActionResponse>();

            resp.Add(new ActionResponses.SetSaleDiscountResponse() { 
                Discount = this.Discount, 
                DiscountLimit = this.DiscountLimit 
            });

            // The sale is marked as a discount transaction as soon as the action is applied.
            state.RegisterState.Sale.TransactionKind = "Discount";
            return resp;
        }

        /// <summary>
        /// This modifies the promotion itself, so it runs once per promotion; the check prevents a
        /// duplicate condition when it runs again.
        /// </summary>
        internal override void PreProcess(InternalState state, Promotion promotion)
        {
            // Add a sale discount condition to the qualifier if it is not already there, this is so that the promotion
            // engine can properly tell which qualifier to use when there are multiple available
            if (!promotion.Conditions.OfType<SaleDiscountCondition>().Any())
            {
                promotion.Conditions.Add(new SaleDiscountCondition());
            }
        }
    }
}
