/*
 * Represents one order line parsed from an Item XML element: its OrderItemProduct children plus
 * flags, nutrition totals and promotion data read from attributes. Beyond parsing, it can split a
 * line in two by quantity, scale its calorie totals by a fraction, compare sub-product discounts
 * with another item, pick a display image and copy itself. Split depends on Clone and on the
 * reduce methods of both this class and OrderItemProduct, and it takes the quantity held by the
 * first product as the whole.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.NewPOS;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities;
using SYROTO.NewPOS.Configuration.Entities;
using System.Collections.ObjectModel;

namespace SYROTO.NewPOS.Entities {
	public sealed class OrderItem {
		public struct Attributes {
			public const string Index = "index";
			public const string IndexInternal = "indexInternal";
			public const string CurrentSelected = "currentSelected";

			public const string Voided = "voided";
			public const string Customizable = "customizable";
			public const string BarCode = "barcode";
			public const string CanIncrise = "canIncrease";
			public const string HasNutritionInfo = "hasNutritionInfo";
			public const string TotalKCAL = "totalKCAL";
			public const string TotalKJ = "totalKJ";
			public const string CaloriesOrder = "caloriesOrder";
			public const string CanMakeMeal = "canMakeMeal";
			public const string Product = "Product";
			public const string Energy = "energy";
			public const string IsLANRAREL = "isLANRAREL";
			public const string CustomSuffix = "customSuffix";
			public const string IsPromotional = "isPromotional";
			public const string Category = "category";

			public static string CCMSavings = "ccmSavings";
			public static string ActiveMode = "ActiveMode";
			public static string StepNumber = "stepNumber";
			public static string PromotionCounter = "counter";

			public static string OldValue = "oldValue";
		}

		public struct Elements {
			public const string Product = "Product";
		}

		public OrderItem() {
		}

		public OrderItem(XElement item) {
			// The '.' separator applies to totalKCAL, totalKJ and ccmSavings, so "12.5" parses the
			// same under any culture.
			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberDecimalSeparator = ".";
			decimal result;

			// index, indexInternal, barcode, canIncrease and isLANRAREL are required; most other
			// attributes fall back to false, 0, -1 or an empty string.
			this.Index = int.Parse(item.Attribute(Attributes.Index).Value);
			this.IndexInternal = int.Parse(item.Attribute(Attributes.IndexInternal).Value);
			this.BarCode = item.Attribute(Attributes.BarCode).Value;
			this.CanIncrise = bool.Parse(item.Attribute(Attributes.CanIncrise).Value);
			this.Selected = item.Attribute(Attributes.CurrentSelected) != null ? bool.Parse(item.Attribute(Attributes.CurrentSelected).Value) : false;

			this.IsVoided = bool.Parse(item.Attribute(Attributes.Voided) == null ? bool.FalseString : item.Attribute(Attributes.Voided).Value);

			// Each OrderItemProduct gets a reference to this item while fields set further down,
			// such as Customizable and the nutrition totals, still hold their defaults.
			this.Products = (from product in item.Elements(Elements.Product)
							 select new OrderItemProduct(product, this)).ToObservable();

			this.Customizable = bool.Parse(item.Attribute(Attributes.Customizable) == null ? bool.FalseString : item.Attribute(Attributes.Customizable).Value);
			// This flag needs the exact lowercase "true", whereas the bool.Parse flags accept any
			// casing of true or false and throw on anything else.
			HasNutritionInfo = item.Attribute(Attributes.HasNutritionInfo) != null && item.Attribute(Attributes.HasNutritionInfo).Value == "true";
			TotalKCAL = item.Attribute(Attributes.TotalKCAL) != null ? decimal.Parse(item.Attribute(Attributes.TotalKCAL).Value, nfi) : 0;
			TotalKJ = item.Attribute(Attributes.TotalKJ) != null ? decimal.Parse(item.Attribute(Attributes.TotalKJ).Value, nfi) : 0;
			CaloriesOrder = item.Attribute(Attributes.CaloriesOrder) != null ? item.Attribute(Attributes.CaloriesOrder).Value : "";
			CanMakeMeal = bool.Parse(item.Attribute(Attributes.CanMakeMeal) == null ? bool.FalseString : item.Attribute(Attributes.CanMakeMeal).Value);
			// Energy and CustomSuffix are read from the first Product child, so an item with no
			// Product element fails here.
			Energy = item.Element(Attributes.Product).Attribute(Attributes.Energy) != null ? item.Element(Attributes.Product).Attribute(Attributes.Energy).Value : "";
			IsLANRAREL = bool.Parse(item.Attribute(Attributes.IsLANRAREL).Value);
			CustomSuffix = item.Element(Attributes.Product).Attribute(Attributes.CustomSuffix) != null ? item.Element(Attributes.Product).Attribute(Attributes.CustomSuffix).Value : "";

			if (!string.IsNullOrEmpty(CustomSuffix))
				Energy += FormatHelper.Translate_I18N(CustomSuffix);

			this.IsPromotional = bool.Parse(item.Attribute(Attributes.IsPromotional) == null ? bool.FalseString : item.Attribute(Attributes.IsPromotional).Value);

			this.Category = int.Parse(item.Attribute(Attributes.Category) != null ? item.Attribute(Attributes.Category).Value : "0");

			result = 0;
			// Unlike most numeric attributes here, a malformed ccmSavings does not throw: TryParse
			// leaves result at 0.
			decimal.TryParse(item.Attribute(Attributes.CCMSavings) != null ? item.Attribute(Attributes.CCMSavings).Value : "0.0", System.Globalization.NumberStyles.Any, nfi, out result);
			this.CustomSavings = result;

			this.ActiveMode = bool.Parse(item.Attribute(Attributes.ActiveMode) == null ? bool.FalseString : item.Attribute(Attributes.ActiveMode).Value);

			// -1 marks a missing stepNumber or counter.
			this.StepNumber = int.Parse(item.Attribute(Attributes.StepNumber) == null ? "-1" : item.Attribute(Attributes.StepNumber).Value);
			this.PromotionCounter = int.Parse(item.Attribute(Attributes.PromotionCounter) == null ? "-1" : item.Attribute(Attributes.PromotionCounter).Value);

			this.OldCode = item.Attribute(Attributes.OldValue) != null ? item.Attribute(Attributes.OldValue).Value : "";
		}

		public int Index { get; internal set; }
		public int IndexInternal { get; internal set; }
		public bool Selected { get; set; }

		public ObservableCollection<OrderItemProduct> Products { get; set; }

		public bool IsVoided { get; internal set; }
		/// <summary>
		/// QtyPromo and Donation are never read from XML; Clone copies QtyPromo but not Donation.
		/// </summary>
		public int QtyPromo { get; internal set; }
		public bool Customizable { get; internal set; }
		public string BarCode { get; set; }
		public bool CanIncrise { get; set; }
		public bool HasNutritionInfo { get; set; }
		public decimal TotalKCAL { get; set; }
		public decimal TotalKJ { get; set; }
		public string CaloriesOrder { get; set; }
		public bool CanMakeMeal { get; internal set; }
		public string Energy { get; set; }
		public bool IsLANRAREL { get; set; }
		public string CustomSuffix { get; set; }
		public bool IsPromotional { get; set; }
		public bool Donation { get; set; }
		public int Category { get; set; }

		public decimal CustomSavings { get; set; }
		public bool ActiveMode { get; set; }

		public string OldCode { get; set; }

		/// <summary>
		/// Only the first product's images are considered, in the order large, then cart, then
		/// small, and the small name is returned even when it is blank. The result is null when
		/// there are no products or no image data.
		/// </summary>
		public string GetMealPhoto() {
			if (!this.Products.Any())
				return null;

			var product = this.Products.First().Product;
			if (product != null && product.Images != null) {
				if (!string.IsNullOrWhiteSpace(product.Images.LargeImageName))
					return product.Images.LargeImageName;
				if (!string.IsNullOrWhiteSpace(product.Images.CartImageName))
					return product.Images.CartImageName;
				return product.Images.SmallImageName;
			}
			return null;
		}

		/// <summary>
		/// Removes numerator/denominator of each total. For example, 600 kcal with 1 and 3 drops by
		/// 200 to 400. Dividing first keeps the fraction in decimal, and a zero denominator throws
		/// DivideByZeroException.
		/// </summary>
		public void ReduceCaloriesBy(int numerator, int denominator)
		{
			this.TotalKCAL -= (this.TotalKCAL / denominator) * numerator;
			this.TotalKJ -= (this.TotalKJ / denominator) * numerator;
		}

		/// <summary>
		/// Keeps only numerator/denominator of each total, so 600 kcal with 1 and 3 becomes 200.
		/// </summary>
		public void ReduceCaloriesTo(int numerator, int denominator)
		{
			this.TotalKCAL = (this.TotalKCAL / denominator) * numerator;
			this.TotalKJ = (this.TotalKJ / denominator) * numerator;
		}

		/// <summary>
		/// Only the first product of each item is compared, with their sub-product lists walked in
		/// step. A different sub-product count gives false, and both items need at least one
		/// product.
		/// </summary>
		public bool CompareDiscounts(OrderItem item) {
			bool discountsAreEqual = true;
			if (this.Products[0].Products.Count == item.Products[0].Products.Count) {
				var productsOrigin = item.Products[0].Products.GetEnumerator();
				productsOrigin.MoveNext();
				// Sub-products with zero quantity on this side are not compared, while both
				// sides advance together one entry at a time.
				foreach (var product in this.Products[0].Products) {
					if (product.Quantity != 0 && !(product.DiscountAmount.Equals(productsOrigin.Current.DiscountAmount))) {
						discountsAreEqual = false;
						break;
					} else productsOrigin.MoveNext();
				}
			} else discountsAreEqual = false;

			return discountsAreEqual;
		}

		/// <summary>
		/// The clone is taken before any reduction, so the second item scales from the original
		/// totals. Example: 900 kcal, first product quantity 3, Split(1): this item keeps 600 and
		/// the returned item gets 300. Both scale against the first product's quantity, which must
		/// not be zero.
		/// </summary>
		public OrderItem Split(int quantity)
		{
			var secondGroup = this.Clone();
			this.ReduceCaloriesBy(quantity, this.Products.FirstOrDefault().Quantity);
			foreach (OrderItemProduct orderItemProduct in this.Products)		
				orderItemProduct.ReduceQuantityBy(quantity, orderItemProduct.Quantity);
			
			// Products reduced to zero quantity are removed from this item only; the returned item
			// keeps all of its products.
			ObservableCollection<OrderItemProduct> toRemove = this.Products.Where(p => p.Quantity == 0).ToObservable();
			foreach(OrderItemProduct orderItemProduct in toRemove)
				this.Products.Remove(orderItemProduct);
			secondGroup.ReduceCaloriesTo(quantity, secondGroup.Products.FirstOrDefault().Quantity);
			foreach (OrderItemProduct orderItemProduct in secondGroup.Products)
				orderItemProduct.ReduceQuantityTo(quantity, orderItemProduct.Quantity);

			return secondGroup;
		}

		// Methods
		public void SetIndex(int index) {
			this.Index = index;
		}

		/// <summary>
		/// Products are cloned one by one through OrderItemProduct.Clone. CustomSuffix, Donation,
		/// Category, CustomSavings, ActiveMode, OldCode, StepNumber and PromotionCounter are not
		/// copied, so the copy's StepNumber and PromotionCounter are 0 rather than -1.
		/// </summary>
		public OrderItem Clone() {
			OrderItem ret = new OrderItem();
			ret.Index = this.Index;
			ret.IndexInternal = this.IndexInternal;
			ret.Selected = this.Selected;
			if (this.Products != null) {
				ret.Products = new ObservableCollection<OrderItemProduct>();
				foreach (OrderItemProduct orderItemProduct in this.Products) {
					OrderItemProduct oip;
					oip = (OrderItemProduct)orderItemProduct.Clone();
					ret.Products.Add(oip);
				}
			}

			ret.IsVoided = this.IsVoided;
			ret.QtyPromo = this.QtyPromo;
			ret.Customizable = this.Customizable;
			ret.BarCode = this.BarCode;
			ret.CanIncrise = this.CanIncrise;
			ret.HasNutritionInfo = this.HasNutritionInfo;
			ret.CaloriesOrder = this.CaloriesOrder;
			ret.TotalKCAL = this.TotalKCAL;
			ret.TotalKJ = this.TotalKJ;
			ret.CanMakeMeal = this.CanMakeMeal;
			ret.Energy = this.Energy;
			ret.IsLANRAREL = this.IsLANRAREL;
			ret.IsPromotional = this.IsPromotional;

			return ret;
		}

		/// <summary>
		/// Joins the products' strings as "[a|b]", and falls back to the type name when Products is
		/// null or empty.
		/// </summary>
		public override string ToString() {
			if (this.Products != null && this.Products.Any()) {
				return "[" + String.Join("|", (from e in this.Products select e.ToString()).ToArray()) + "]";
			}
			return base.ToString();
		}

		public int StepNumber { get; set; }
		public int PromotionCounter { get; set; }
	}
}
