/*
 * Describes one promotion step as a contract that can be serialized by both XmlSerializer and
 * DataContractSerializer, and gives it value equality. The typed Equals compares the product codes
 * in order, every scalar field, and three values of the nested SetItemPrice response. GetHashCode
 * combines the same fields with small weights, and Equals(object) routes to the typed overload.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{


	[Serializable, DataContract(Name = "PromotionStep")]
	public class PromotionStep : IEquatable<PromotionStep>
	{
		/// <summary>
		/// The first three members are required and always written. Members from Order 3 on set
		/// EmitDefaultValue to false, so a zero, false or null value is left out of DataContract
		/// output.
		/// </summary>
		[XmlElement("StepNumber"), DataMember(Name = "StepNumber", IsRequired = true, EmitDefaultValue = true, Order = 0)]
		public Int32 StepNumber { get; set; }
		[XmlElement("ProductCodes"), DataMember(Name = "ProductCodes", IsRequired = true, EmitDefaultValue = true, Order = 1)]
		public List<Int32> ProductCodes { get; set; }
		[XmlElement("Quantity"), DataMember(Name = "Quantity", IsRequired = true, EmitDefaultValue = true, Order = 2)]
		public Int32 Quantity { get; set; }
		[XmlElement("MinUnitPrice"), DataMember(Name = "MinUnitPrice", IsRequired = false, EmitDefaultValue = false, Order = 3)]
		public decimal MinUnitPrice { get; set; }
		[XmlElement("MinUnitPriceStep"), DataMember(Name = "MinUnitPriceStep", IsRequired = false, EmitDefaultValue = false, Order = 4)]
		public int MinUnitPriceStep { get; set; }
		[XmlElement("MaxUnitPrice"), DataMember(Name = "MaxUnitPrice", IsRequired = false, EmitDefaultValue = false, Order = 5)]
		public decimal MaxUnitPrice { get; set; }
		[XmlElement("MaxUnitPriceStep"), DataMember(Name = "MaxUnitPriceStep", IsRequired = false, EmitDefaultValue = false, Order = 6)]
		public int MaxUnitPriceStep { get; set; }
		[XmlElement("SameCode"), DataMember(Name = "SameCode", IsRequired = false, EmitDefaultValue = false, Order = 7)]
		public bool SameCode { get; set; }
		[XmlElement("CodesStep"), DataMember(Name = "CodesStep", IsRequired = false, EmitDefaultValue = false, Order = 8)]
		public int CodesStep { get; set; }
		[XmlElement("MinQuantity"), DataMember(Name = "MinQuantity", IsRequired = false, EmitDefaultValue = false, Order = 9)]
		public int? MinQuantity { get; set; }
		[XmlElement("SetItemPrice"), DataMember(Name = "SetItemPrice", IsRequired = false, EmitDefaultValue = false, Order = 10)]
		public SetItemPriceResponse SetItemPrice { get; set; }

		public bool Equals(PromotionStep other)
		{
			if (other == null)
			{
				return false;
			}

			// Returns false when exactly one list is null. After this check, the expression below
			// either matches two nulls or calls SequenceEqual on two non-null lists.
			if ((ProductCodes == null && other.ProductCodes != null) || (ProductCodes != null && other.ProductCodes == null))
			{
				return false;
			}

			// Product codes must match in order, so [1,2] and [2,1] are unequal. A missing
			// SetItemPrice counts as a null Price, a null PriceFromCode and a DiscountLimit of 0.
			// It therefore equals a response that has exactly those values.
			return
				(ProductCodes == null && other.ProductCodes == null || ProductCodes.SequenceEqual(other.ProductCodes)) &&
				this.StepNumber == other.StepNumber &&
				this.Quantity == other.Quantity &&
				MinUnitPrice == other.MinUnitPrice &&
				MinUnitPriceStep == other.MinUnitPriceStep &&
				MaxUnitPrice == other.MaxUnitPrice &&
				MaxUnitPriceStep == other.MaxUnitPriceStep &&
				SameCode == other.SameCode &&
				CodesStep == other.CodesStep &&
				MinQuantity == other.MinQuantity &&
				SetItemPrice?.Price == other.SetItemPrice?.Price &&
				SetItemPrice?.PriceFromCode == other.SetItemPrice?.PriceFromCode &&
				(SetItemPrice?.DiscountLimit ?? 0) == (other.SetItemPrice?.DiscountLimit ?? 0);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			// The as cast gives null for any other type, and that returns false. Instances of
			// derived types still reach the typed Equals.
			PromotionStep step = obj as PromotionStep;
			if (step == null)
			{
				return false;
			}
			return this.Equals(step);
		}

		public override int GetHashCode()
		{
			// Product codes are summed with unchecked addition, so their order does not change the
			// hash and equal lists hash alike. The nullable MinQuantity term makes the whole
			// weighted sum nullable. When MinQuantity is null, the sum is null and the result
			// falls through the ?? chain to the SetItemPrice terms, and finally to 0.
			return
				(this.StepNumber.GetHashCode() +
				2 * (this.ProductCodes == null ? 0 : this.ProductCodes.Aggregate(0, (sum, code) => unchecked(sum + code.GetHashCode()))) +
				3 * this.Quantity.GetHashCode() +
				4 * this.MinUnitPrice.GetHashCode() +
				5 * this.MinUnitPriceStep.GetHashCode() +
				6 * this.MaxUnitPrice.GetHashCode() +
				7 * this.MaxUnitPriceStep.GetHashCode() +
				8 * this.SameCode.GetHashCode() +
				9 * this.CodesStep.GetHashCode() +
				(this.MinQuantity?.GetHashCode() * 10)) ??
				(this.SetItemPrice?.Price?.GetHashCode() * 11) ??
				(this.SetItemPrice?.PriceFromCode?.GetHashCode() * 12) ??
				(this.SetItemPrice?.DiscountLimit.GetHashCode() * 13) ?? 0;
		}
	}
}
