namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Condition whether the transaction is still in sale state and not in returned state.
    /// </summary>
    [Serializable]
    // XmlSerializer:
    [XmlRoot(ElementName = "SaleDiscount")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "SaleDiscount")]
    public class SaleDiscountCondition : PromotionCondition
    {
        internal override bool ValidateCondition(InternalState state)
        {
            return "Sale".Equals(state.RegisterState.Sale.TransactionKind, StringComparison.InvariantCultureIgnoreCase)
				|| "Discount".Equals(state.RegisterState.Sale.TransactionKind, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Always passes on revalidation, so the transaction kind is checked only once.
        /// </summary>
        internal override bool RevalidateCondition(InternalState state)
        {
            return true;
        }
    }
}
