/*
 * Holds one group of promotion action responses together with the promotion items they refer to.
 * It is shaped for both XmlSerializer and data-contract serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
	[System.Serializable]
	public class ActionSetItem
	{
		/// <summary>
		/// Both lists start empty rather than null, so callers can add to them directly.
		/// </summary>
		public ActionSetItem()
		{
			Actions = new List<PromotionActionResponse>();
			Items = new List<PromotionItem>();
		}

		/// <summary>
		/// XmlSerializer picks each entry's element name from its runtime type, for example
		/// SetItemPriceResponse is written as SetItemPrice. A response subtype not listed here
		/// cannot be written by XmlSerializer.
		/// </summary>
		[XmlArray("Actions")]
		[XmlArrayItem("SplitItem", typeof(SplitItemResponse))]
		[XmlArrayItem("AddItem", typeof(AddItemResponse))]
		[XmlArrayItem("SetItemPrice", typeof(SetItemPriceResponse))]
		[XmlArrayItem("SetItemQuantity", typeof(SetItemQuantityResponse))]
		[XmlArrayItem("ReplaceItem", typeof(ReplaceItemResponse))]
		[XmlArrayItem("SetSaleDiscount", typeof(SetSaleDiscountResponse))]
		[XmlArrayItem("MoneyBack", typeof(MoneyBackResponse))]
		[XmlArrayItem("GenerateCheckoutCoupon", typeof(GenerateCheckoutCouponResponse))]
		[DataMember(Name = "Actions")]
		public List<PromotionActionResponse> Actions { get; set; }

		[XmlArray("Items")]
		[XmlArrayItem("Item", typeof(PromotionItem))]
		[DataMember(Name = "Items")]
		public List<PromotionItem> Items { get; set; }

	}
}
