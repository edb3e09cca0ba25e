namespace ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Data Contract of AddItem action.
    /// </summary>
    [Serializable]
    [DataContract(Name = "AddItem")]
    public class AddItemResponse : PromotionActionResponse
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing. A WCF message
        /// without "qty" gives 0 there, while XmlSerializer and code that uses "new" get 1.
        /// </summary>
        public AddItemResponse()
        {
            // One unit unless the action says otherwise.
            this.Qty = 1;
            // Zero is the default, so with EmitDefaultValue false a zero limit is never written to
            // the WCF message.
            this.DiscountLimit = decimal.Zero;
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [DataMember(Name = "code")]
        [XmlAttribute("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the new Seq.
        /// </summary>
        /// <value>The new Seq.</value>
        [DataMember(Name = "newSeq")]
        [XmlAttribute("newSeq")]
        public int NewSeq { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The item quantity.</value>
        [DataMember(Name = "qty", IsRequired = false)]
        [XmlAttribute("qty")]
        public int Qty { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        /// <value>The price.</value>
        [DataMember(Name = "price")]
        [XmlAttribute("price")]
        public string Price { get; set; }

        /// <summary>
        /// Gets or sets the discount limit
        /// </summary>
        [DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }
    }

    /// <summary>
    /// Data Contract of GenerateCheckoutCoupon action.
    /// </summary>
    [Serializable]
    [DataContract(Name = "GenerateCheckoutCoupon")]
    public class GenerateCheckoutCouponResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the PromotionId.
        /// </summary>
        /// <value>The promotionId.</value>
        [DataMember(Name = "promotionId", IsRequired = true)]
        [XmlAttribute("promotionId")]
        public int PromotionId { get; set; }

        /// <summary>
        /// Gets or sets the start days parameter.
        /// </summary>
        /// <value>The start days.</value>
        [DataMember(Name = "startDays")]
        [XmlAttribute("startDays")]
        public int StartDays { get; set; }

        /// <summary>
        /// Gets or sets the expiration days parameter.
        /// </summary>
        /// <value>The expiration days.</value>
        [DataMember(Name = "expirationDays")]
        [XmlAttribute("expirationDays")]
        public int ExpirationDays { get; set; }

        /// <summary>
        /// Gets or sets the redemption limit parameter.
        /// </summary>
        /// <value>The redemption limit.</value>
        [DataMember(Name = "redemptionLimit")]
        [XmlAttribute("redemptionLimit")]
        public int RedemptionLimit { get; set; }

        /// <summary>
        /// Gets or sets the any store parameter.
        /// </summary>
        /// <value>The any store.</value>
        [DataMember(Name = "anyStore")]
        [XmlAttribute("anyStore")]
        public bool AnyStore { get; set; }
    }

    /// <summary>
    /// Data Contract of MoneyBack action.
    /// </summary>
    [Serializable]
    [DataContract(Name = "MoneyBack")]
    public class MoneyBackResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        [DataMember(Name = "amount")]
        [XmlAttribute("amount")]
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Data Contract of ReplaceItem action.
    /// </summary>
    [Serializable]
    [DataContract(Name = "ReplaceItem")]
    public class ReplaceItemResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the Seq number of the item to be changed.
        /// </summary>
        /// <value>The Seq of the item.</value>
        [DataMember(Name = "seq")]
        [XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Gets or sets the new Code for the item.
        /// </summary>
        /// <value>The new Code for the item.</value>
        [DataMember(Name = "newCode")]
        [XmlAttribute("newCode")]
        public int NewCode { get; set; }
    }

    /// <summary>
    /// Data contract for the SetItemPrice entity.
    /// </summary>
    [Serializable]
    [DataContract(Name = "SetItemPrice")]
    public class SetItemPriceResponse : PromotionActionResponse
    {
        /// <summary>
        /// As with AddItemResponse, this default applies only when the object is built with "new"
        /// or by XmlSerializer, not when WCF deserializes it.
        /// </summary>
        public SetItemPriceResponse()
        {
            // A zero limit is left out of the WCF message because EmitDefaultValue is false on
            // DiscountLimit.
            this.DiscountLimit = decimal.Zero;
        }

        /// <summary>
        /// Gets or sets the Seq number.
        /// </summary>
        /// <value>The Seq.</value>
        [DataMember(Name = "seq")]
        [XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        /// <value>The price.</value>
        [DataMember(Name = "price")]
        [XmlAttribute("price")]
        public string Price { get; set; }

        /// <summary>
        /// Gets or sets the price code.
        /// </summary>
        /// <value>The price code.</value>
        [DataMember(Name = "priceFromCode")]
        [XmlAttribute("priceFromCode")]
        public string PriceFromCode { get; set; }

        /// <summary>
        /// Gets or sets the discount limit
        /// </summary>
        [DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }
    }

    /// <summary>
    /// Data contract for the SetItemQuantity action response entity.
    /// </summary>
    [Serializable]
    [DataContract(Name = "SetItemQuantity")]
    public class SetItemQuantityResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the Seq number of the item to be modified.
        /// </summary>
        /// <value>The Seq of the item to be modified.</value>
        [DataMember(Name = "seq")]
        [XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Gets or sets the New Quantity of the item.
        /// </summary>
        /// <value>The New Quantity.</value>
        [DataMember(Name = "newQty")]
        [XmlAttribute("newQty")]
        public int NewQty { get; set; }
    }

    /// <summary>
    /// Data contract for the SetSaleDiscount action response entity.
    /// </summary>
    [Serializable]
    [DataContract(Name = "SetSaleDiscount")]
    public class SetSaleDiscountResponse : PromotionActionResponse
    {
        /// <summary>
        /// WCF deserialization skips this constructor, so DiscountLimit is zero there only because
        /// that is also the field default.
        /// </summary>
        public SetSaleDiscountResponse()
        {
            // Zero limits are not serialized by WCF, since EmitDefaultValue is false.
            this.DiscountLimit = decimal.Zero;
        }

        /// <summary>
        /// Gets or sets the Discount percentage.
        /// </summary>
        /// <value>The Discount percentage.</value>
        [DataMember(Name = "discount")]
        [XmlAttribute("discount")]
        public string Discount { get; set; }

        /// <summary>
        /// Gets or sets the discount limit
        /// </summary>
        [DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }
    }

    /// <summary>
    /// Data contract for the SplitItem action response entity.
    /// </summary>
    [Serializable]
    [DataContract(Name = "SplitItem")]
    public class SplitItemResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the Seq number of the item to be split.
        /// </summary>
        /// <value>The Seq of the item to be modified.</value>
        [DataMember(Name = "seq")]
        [XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Gets or sets the amount to keep on the existing item.
        /// </summary>
        /// <value>The amount to keep on the existing item.</value>
        [DataMember(Name = "keepQty")]
        [XmlAttribute("keepQty")]
        public int KeepQty { get; set; }

        /// <summary>
        /// Gets or sets the Seq number of the newly created item.
        /// </summary>
        /// <value>The Seq of the newly created item.</value>
        [DataMember(Name = "newSeq")]
        [XmlAttribute("newSeq")]
        public int NewSeq { get; set; }
    }
}
