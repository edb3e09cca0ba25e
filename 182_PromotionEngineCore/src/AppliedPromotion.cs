/*
 * Models a promotion applied to a sale so that it can be written by both the data-contract
 * serializer and XmlSerializer. An AppliedPromotion holds per-language texts, flags and a list of
 * action sets. Each ActionSetItem pairs a list of polymorphic action responses with the sale lines
 * (PromotionItem) they concern. The Actions property gives quick access to the first action set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using PromotionEngine.Core.ActionResponses;

namespace PromotionEngine.Core
{
    
	[DataContract(Name = "AppliedPromotion")]
	[Serializable]
	public class AppliedPromotion
	{
        /// <summary>
        /// Both lists start empty so callers can add to them at once. CountTowardsPromotionLimit
        /// starts true to agree with its DefaultValue attribute.
        /// </summary>
        public AppliedPromotion()
        {
            ActionSet = new List<ActionSetItem>();
            Languages = new List<Language>();
            CountTowardsPromotionLimit = true;
        }

        [DataMember(Name = "Languages")]
        [XmlArray("Languages")]
        public List<Language> Languages { get; set; }

        [DataMember(Name = "id", IsRequired = true)]
        [XmlAttribute("id")]
        public long Id { get; set; }

        [DataMember(Name = "totalCount", IsRequired = false)]
        [XmlAttribute("totalCount")]
        public long TotalCount { get; set; }

        [DataMember(Name = "exclusivePromotion", IsRequired = false)]
        [XmlAttribute("exclusivePromotion")]
        public bool ExclusivePromotion { get; set; }

        [DataMember(Name = "type", IsRequired = false)]
        [XmlAttribute("type")]
        public string Type { get; set; }


		[DataMember(Name = "ActionSet")]
        [XmlArray("ActionSet")]
		public List<ActionSetItem> ActionSet { get; set; }

        [DataMember(Name = "showIndividualPrices", IsRequired = false)]
        [XmlAttribute("showIndividualPrices")]
        public bool ShowIndividualPrices { get; set; }

        [DataMember(Name = "dependsOnOtherProducts", IsRequired = false)]
        [XmlAttribute("dependsOnOtherProducts")]
        public bool DependsOnOtherProducts { get; set; }

		/// <summary>
		/// XmlSerializer omits this attribute when it is true because of DefaultValue. On reading,
		/// a missing attribute leaves the constructor's true in place, so the value still
		/// round-trips.
		/// </summary>
		[DataMember(Name = "countTowardsPromotionLimit", IsRequired = false)]
        [DefaultValue(true)]
		[XmlAttribute("countTowardsPromotionLimit")]
        public bool CountTowardsPromotionLimit { get; set; }

        [DataMember(Name = "appliedOnlyOnTotal", IsRequired = false)]
        [XmlAttribute("appliedOnlyOnTotal")]
        public bool AppliedOnlyOnTotal { get; set; }

		/// <summary>
		/// Reading this property can change the object: if ActionSet is empty, it appends a blank
		/// ActionSetItem first, so it returns a list that can be added to. It is ignored by
		/// XmlSerializer because the same data is already written through ActionSet.
		/// </summary>
		[XmlIgnore]
        public List<PromotionActionResponse> Actions
        {
            get
            {
                if (!ActionSet.Any())
                {
                    ActionSet.Add(new ActionSetItem());
                }

                return ActionSet[0].Actions;
            }
        }
	}

    [Serializable]
    public class ActionSetItem
    {
        public ActionSetItem()
        {
            Actions = new List<PromotionActionResponse>();
            Items = new List<PromotionItem>();
        }

        /// <summary>
        /// Each XmlArrayItem ties one concrete response type to its own element name. This lets
        /// XmlSerializer write the mixed list and pick the right subclass again when it reads an
        /// element.
        /// </summary>
        [DataMember(Name = "Actions")]
        [XmlArray("Actions")]
        [XmlArrayItem("SplitItem", Type = typeof(SplitItemResponse))]
        [XmlArrayItem("AddItem", Type = typeof(AddItemResponse))]
        [XmlArrayItem("SetItemPrice", Type = typeof(SetItemPriceResponse))]
        [XmlArrayItem("SetItemQuantity", Type = typeof(SetItemQuantityResponse))]
        [XmlArrayItem("ReplaceItem", Type = typeof(ReplaceItemResponse))]
        [XmlArrayItem("SetSaleDiscount", Type = typeof(SetSaleDiscountResponse))]
        [XmlArrayItem("MoneyBack", Type = typeof(MoneyBackResponse))]
        [XmlArrayItem("GenerateCheckoutCoupon", Type = typeof(GenerateCheckoutCouponResponse))]
        public List <PromotionActionResponse> Actions { get; set; }

        [DataMember(Name = "Items")]
        [XmlArray("Items")]
        [XmlArrayItem("Item", Type = typeof(PromotionItem))]
        public List<PromotionItem> Items { get; set; }
    }
    
    /// <summary>
    /// One sale line covered by an action set: the line's sequence number, the quantity involved
    /// and whether it counts as eligible.
    /// </summary>
    [DataContract(Name = "PromotionItem")]
    [Serializable]
    public class PromotionItem
    {
        [DataMember(Name = "Seq")]
        [XmlAttribute("seq")]
        public int Seq { get; set; }

        [DataMember(Name = "Qty")]
        [XmlAttribute("qty")]
        public int Qty { get; set; }

        [DataMember(Name = "Eligible")]
        [XmlAttribute("eligible")]
        public bool Eligible { get; set; }
    }

}
