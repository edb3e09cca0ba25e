/*
 * Builds an in-memory model of a meal-ordering screen from XML elements. MealSelection holds a
 * Sizes list of Products and optional suggested sales. Each Product holds Choices whose Products
 * can nest further Choices, along with Compositions, UpsellSizes and Grill customization records.
 * Parsing runs top-down through static FromValueMeal and FromPromotion factories and XML
 * constructors, and drops inactive products by checking NewPOSHelper.ProductDb. After the products
 * are parsed, Sizes can replay a preselected order onto them through AddGrillMakeMeal or
 * AddGrillChangeChoice. Product.ProductSaleTypeBase is one static value shared by every parse, so
 * the order in which products are parsed changes which ones get blocked for sale type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using static SYROTO.Common.Constants;
using SYROTO.Common.Extensions;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Configuration.Entities;

namespace SYROTO.NewPOS.Entities.Products
{

	/// <summary>
	/// Root object for one meal screen. The private constructor means instances come only from
	/// FromValueMeal. The nested types hold the whole product tree that the screen shows.
	/// </summary>
	public class MealSelection
    {
        /// <summary>
        /// One selectable slot of a product: the products that may fill it, plus the default,
        /// minimum and maximum quantities. The constructor is private, so a Choice is built only by
        /// FromValueMeal or FromPromotion.
        /// </summary>
        public class Choice
        {
            private Choice()
            {
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// With no subscribers the handler is null and nothing happens. The method is public so
            /// outside code can raise a refresh for any property name, including names this class
            /// does not define.
            /// </summary>
            public void RaisePropertyChanged(string propertyName)
            {
                // take a copy to prevent thread issues
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Parses a value-meal Choice element in two passes over its direct children. First,
            /// Product and Flavor children are added in document order. Then every nested Choice
            /// child is appended as a sub-choice wrapper product. For example, children Product A,
            /// Choice X, Flavor F give Products in the order A, F, X-wrapper. Only Product children
            /// go through the active-product filter. Flavor and sub-choice entries are always
            /// added.
            /// </summary>
            public static Choice FromValueMeal(XElement choiceElement)
            {
                var result = new Choice();

                var codeAttr = choiceElement.Attribute("code");
                var nameAttr = choiceElement.Attribute("name");
            	var titleAttr = choiceElement.Attribute("title");
                var imageAttr = choiceElement.Attribute("image");
                var choiceDefQtyAttr = choiceElement.Attribute("defaultQuantity");
                var choiceMaxQtyAttr = choiceElement.Attribute("maxQuantity");
            	var choiceMinQtyAttr = choiceElement.Attribute("minQuantity");
            	var choiceFlexibleChoice = choiceElement.Attribute("flexibleChoice");
				var choiceFulfillmentPriorityForCCM = choiceElement.Attribute("fulfillmentPriorityForCCM");
            	var choiceAnchorAttribute = choiceElement.Attribute("anchor");
                var energyAttribute = choiceElement.Attribute("energy");
                var parentExcludedInNutritionalAccount = choiceElement.Attribute("excludedInNutritionalAccount");
                var groupAttr = choiceElement.Attribute("group");

                // Every string attribute is optional. When it is absent, the property keeps its
                // default of null, which also means no change notification is raised for it.
                if (groupAttr != null)
                {
                    result.ChoiceGroup = groupAttr.Value;
                }

                if(codeAttr != null)
                {
					result.Code = codeAttr.Value;
                }

				
                if (nameAttr != null)
                {
					// Display texts (name, title) go through FormatHelper.TranslateSymbols. Code
					// and image are stored exactly as written in the XML.
					result.Name = FormatHelper.TranslateSymbols(nameAttr.Value);
                }

				if(titleAttr != null)
                {
					result.Title = FormatHelper.TranslateSymbols(titleAttr.Value);
                }

                if(imageAttr != null)
                {
					result.Image = imageAttr.Value;
                }

                if (energyAttribute != null)
                {
                    result.Energy = energyAttribute.Value;
                }

                if (parentExcludedInNutritionalAccount != null)
                {
                    result.IsExcludedInNutritionalAccount = XmlHelper.ParseValue(parentExcludedInNutritionalAccount, bool.TryParse);
                }

                // Each parse creates a new collection, so two Choices parsed from the same element
                // never share a product list.
                result.Products = new ObservableCollection<Product>();
				foreach (var choiceEntry in choiceElement.Elements())
                {
                    if (choiceEntry.Name == "Product")
                    {
						var choiceProduct = Product.FromValueMeal(choiceEntry);
                        // Inactive products are silently skipped. A choice whose products are all
                        // inactive ends up with an empty Products collection; it is not dropped.
                        if (IsActiveProduct(choiceProduct))
                        {
							result.Products.Add(choiceProduct);
                        }
                    }
                    else if (choiceEntry.Name == "Flavor")
                    {
                        // A Flavor element is parsed with this same Choice parser, recursively, so
                        // it can carry its own products and nested choices. FromFlavorChoice then
                        // wraps it in a product marked IsFlavor and forces the inner choice's
                        // DefaultQuantity to 1.
                        var flavorChoice = FromValueMeal(choiceEntry);
                        var flavorProduct = Product.FromFlavorChoice(flavorChoice);
						result.Products.Add(flavorProduct);
                    }
                }

                // Only direct Choice children are read here, but each one is parsed recursively,
                // so sub-choices can nest as deep as the XML goes. The first loop ignores Choice
                // elements, which is why they end up after all Product and Flavor entries.
                var subChoices = choiceElement.Elements("Choice")
									.Select(e => FromValueMeal(e))
									.ToObservable();
                foreach (var subChoice in subChoices)
                {
					// FromSubChoice overwrites each sub-choice's DefaultQuantity with 1 before
					// wrapping it, so any defaultQuantity in the XML of a nested choice is lost at
					// this point.
					result.Products.Add(Product.FromSubChoice(subChoice));
                }


				// These attributes are passed to XmlHelper.ParseValue even when they are missing.
				// How XmlHelper treats a null attribute therefore decides the resulting quantities
				// and flags.
				result.DefaultQuantity = XmlHelper.ParseValue(choiceDefQtyAttr, int.TryParse);
				result.MaxQuantity = XmlHelper.ParseValue(choiceMaxQtyAttr, int.TryParse);
				result.MinQuantity = XmlHelper.ParseValue(choiceMinQtyAttr, int.TryParse);
				result.FlexibleChoice = XmlHelper.ParseValue(choiceFlexibleChoice, bool.TryParse);
				result.FulfillmentPriorityForCCM = XmlHelper.ParseValue(choiceFulfillmentPriorityForCCM, int.TryParse);
				result.Anchor = XmlHelper.ParseValue(choiceAnchorAttribute, bool.TryParse);

				return result;
            }

            /// <summary>
            /// Parses a promotion Choice, which uses a smaller attribute set than FromValueMeal.
            /// There are no title, group, min/max, flexible or anchor values. Only direct Product
            /// children are read, parsed with Product.FromPromotion and filtered to active ones.
            /// Flavor and nested Choice children are ignored.
            /// </summary>
            public static Choice FromPromotion(XElement choiceElement)
            {
                var result = new Choice();

                var codeAttr = choiceElement.Attribute("code");
                var nameAttr = choiceElement.Attribute("name");
                var imageAttr = choiceElement.Attribute("image");
                var choiceDefQtyAttr = choiceElement.Attribute("defaultQuantity");
                var energyAttribute = choiceElement.Attribute("energy");

                if (energyAttribute != null)
                {
                    result.Energy = energyAttribute.Value;
                }

                // Unlike the value-meal parser, code is required here. A Choice element without a
                // code attribute throws NullReferenceException.
                result.Code = codeAttr.Value;

                if (nameAttr != null)
                {
                    result.Name = FormatHelper.TranslateSymbols(nameAttr.Value);
                }

                if (imageAttr != null)
                {
                    result.Image = imageAttr.Value;
                }

                // Products are parsed first and filtered afterwards, so an inactive product's
                // whole subtree is still parsed before it is dropped.
                result.Products = choiceElement.Elements("Product")
                                .Select(p => Product.FromPromotion(p)).Where(IsActiveProduct)
                                .ToObservable();

                // When defaultQuantity is absent, the value is set to 1 explicitly and a warning
                // naming the choice code is logged, rather than relying on the parser's default.
                if (choiceDefQtyAttr != null)
                {
                    result.DefaultQuantity = XmlHelper.ParseValue(choiceDefQtyAttr, int.TryParse);
                }
                else
                {
                    LogHelper.Log.WarnFormat("No default quantity provided for Choice {0}. Assuming quantity of 1.", result.Code, EventID.MealSelectionResult.NoChoiceDefaultQuantity);
                    result.DefaultQuantity = 1;
                }

                return result;
            }



           
            /// <summary>
            /// Products with an empty code or code "0" are kept without any lookup. Any other code
            /// must exist in NewPOSHelper.ProductDb with status Active. For example, code "123"
            /// missing from the database returns false, and the product is dropped by the callers.
            /// </summary>
            static bool IsActiveProduct(Product p)
            {
                if (string.IsNullOrEmpty(p.Code) || p.Code == "0") return true;
                var product = NewPOSHelper.ProductDb[p.Code];
                return product != null && product.StatusCode == ProductStatusCode.Active;
            }

			/// <summary>
			/// Decides how many times this choice is repeated. Only a CCM sale with a flexible
			/// choice whose default is below its maximum uses the maximum. For example, default 1,
			/// max 3, flexible, CCM gives 3. The same choice outside CCM, or non-flexible, gives 1.
			/// Default 3 with max 3 gives 3 in every case.
			/// </summary>
			public int GetChoiceRepetitions(bool isCCM)
			{
				if (isCCM)
				{
					if (DefaultQuantity < MaxQuantity)
					{
						if (FlexibleChoice)
						{
							return MaxQuantity;
						}
					}
				}
				return DefaultQuantity;
			}



			/// <summary>
			/// Each setter below raises PropertyChanged on every assignment, even when the new
			/// value equals the old one.
			/// </summary>
			public string Code
			{
				get { return _code; }
				set
				{
					_code = value;
					RaisePropertyChanged("Code");
				}
			}
			public int DefaultQuantity
			{
				get { return _defaultQuantity; }
				set
				{
					_defaultQuantity = value;
					RaisePropertyChanged("DefaultQuantity");
				}
			}
			public int MaxQuantity
			{
				get { return _maxQuantity; }
				set
				{
					_maxQuantity = value;
					RaisePropertyChanged("MaxQuantity");
				}
			}
			public int MinQuantity
			{
				get { return _minQuantity; }
				set
				{
					_minQuantity = value;
					RaisePropertyChanged("MinQuantity");
				}
			}
			public string Name
			{
				get { return _name; }
				set
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}
			public string Title
			{
				get { return _title; }
				set
				{
					_title = value;
					RaisePropertyChanged("Title");
				}
			}
			public string Image
			{
				get { return _image; }
				set
				{
					_image = value;
					RaisePropertyChanged("Image");
				}
			}
			public string Energy
			{
				get { return _energy; }
				set
				{
					_energy = value;
					RaisePropertyChanged("Energy");
				}
			}
			public bool FlexibleChoice
			{
				get { return _flexibleChoice; }
				set
				{
					_flexibleChoice = value;
					RaisePropertyChanged("FlexibleChoice");
				}
			}
			public int FulfillmentPriorityForCCM
			{
				get { return _fulfillmentPriorityForCCM; }
				set
				{
					_fulfillmentPriorityForCCM = value;
					RaisePropertyChanged("FulfillmentPriorityForCCM");
				}
			}
			public bool Anchor
			{
				get { return _anchor; }
				set
				{
					_anchor = value;
					RaisePropertyChanged("Anchor");
				}
			}
			public string ChoiceGroup
			{
				get { return _choiceGroup; }
				set
				{
					_choiceGroup = value;
					RaisePropertyChanged("ChoiceGroup");
				}
			}
            public bool IsExcludedInNutritionalAccount
            {
                get { return _isExcludedInNutritionalAccount; }
                set
                {
                    _isExcludedInNutritionalAccount = value;
                    RaisePropertyChanged("IsExcludedInNutritionalAccount");
                }
            }
			/// <summary>
			/// Replacing the whole collection raises the Products notification. Adding or removing
			/// items inside it is reported only through the ObservableCollection's own events.
			/// </summary>
			public ObservableCollection<Product> Products
			{
				get { return _products; }
				set
				{
					_products = value;
					RaisePropertyChanged("Products");
				}
			}
			/// <summary>
			/// Neither factory sets Quantity, so it stays 0 until calling code assigns the chosen
			/// count.
			/// </summary>
			public int Quantity
			{
				get { return _quantity; }
				set
				{
					_quantity = value;
					RaisePropertyChanged("Quantity");
				}
			}

			private string _code;
			private int _defaultQuantity;
			private int _maxQuantity;
			private int _minQuantity;
			private string _name;
			private string _title;
			private string _image;
			private string _energy;
			bool _flexibleChoice;
			int _fulfillmentPriorityForCCM;
			bool _anchor;
			string _choiceGroup;
            private bool _isExcludedInNutritionalAccount;
			ObservableCollection<Product> _products;
			int _quantity;
		}

        /// <summary>
        /// These are public fields rather than properties, so assigning them raises no change
        /// notification.
        /// </summary>
        public Sizes SizeOptions;
        /// <summary>
        /// Stays null unless FromValueMeal received a suggestedSales element. Use HasSuggestedSales
        /// instead of testing Count directly.
        /// </summary>
        public ObservableCollection<Product> SuggestedSales;
        /// <summary>
        /// Non-null after FromValueMeal. It holds only those suggestions that offered more than one
        /// size.
        /// </summary>
        public ObservableCollection<MealSelection> SuggestedMeals;

		private MealSelection()
		{

		}

        /// <summary>
        /// The sizes element is required because the Sizes constructor reads its attributes.
        /// suggestedSales and screen may be null. Each Sizes child of suggestedSales is parsed with
        /// a recursive call, which produces one suggested product per child.
        /// </summary>
        public static MealSelection FromValueMeal(XElement sizes, XElement suggestedSales, XElement screen)
        {
            var fromValueMeal = new MealSelection
            {
                SuggestedMeals = new ObservableCollection<MealSelection>(),
                SizeOptions = new Sizes(sizes)
            };

            if (suggestedSales != null)
            {
                fromValueMeal.SuggestedSales = new ObservableCollection<Product>();
                foreach (var suggestedSizes in suggestedSales.Elements("Sizes"))
                {
                    // The recursive call passes null for suggestions and screen, so a suggested
                    // meal never has suggestions of its own or a return screen.
                    var suggestedMeal = FromValueMeal(suggestedSizes, null, null);
                    // With several sizes, the whole suggestion is kept and the product whose code
                    // equals suggestiveCode is picked. A missing suggestiveCode attribute throws
                    // NullReferenceException, and no matching product makes First throw
                    // InvalidOperationException. With one size, that single product is taken. With
                    // zero products, First throws.
                    if (suggestedMeal.SizeOptions.Products.Count > 1)
                    {
                        fromValueMeal.SuggestedMeals.Add(suggestedMeal);
                        var suggestProductCode = suggestedSizes.Attribute("suggestiveCode").Value;
                        fromValueMeal.SuggestedSales.Add(suggestedMeal.SizeOptions.Products.First(p => p.Code == suggestProductCode));
                    }
                    else
                    {
                        fromValueMeal.SuggestedSales.Add(suggestedMeal.SizeOptions.Products.First());
                    }
                }
            }

            // ReturnScreen stays null unless both the screen element and its topLevelMainScreen
            // attribute are present.
            if (screen != null)
            {
                var topLevelMainScreenAttr = screen.Attribute("topLevelMainScreen");
                if (topLevelMainScreenAttr != null)
                {
                    fromValueMeal.ReturnScreen = XmlHelper.ParseValue(topLevelMainScreenAttr, int.TryParse);
                }
            }

            return fromValueMeal;
        }

        /// <summary>
        /// Returns the meal sizes that every chosen real product can be upsized to. For example,
        /// chosen products with UpsellSizes {2,3} and {2} against meals of size 1, 2 and 3 leave
        /// only size 2. Sub-choice and flavor wrappers are excluded, and an empty chosen list keeps
        /// every meal. The result is lazy, so it reflects the collections at the time it is
        /// enumerated.
        /// </summary>
        public static IEnumerable<Product> GetUpsellableValueMeals(IEnumerable<Product> mealSizeOptions, IEnumerable<Product> chosenProducts)
        {
            return mealSizeOptions.Where(meal => chosenProducts
                                                     .Where(p => !p.IsSubChoice && !p.IsFlavor)
                                                     .All(p => p.IsUpsellableTo(meal.Size)));
        }

        /// <summary>
        /// Comes from the parsed Sizes name. It throws NullReferenceException if SizeOptions was
        /// never assigned.
        /// </summary>
        public string BaseProductName
        {
            get { return SizeOptions.Name; }
        }

        /// <summary>
        /// Always returns an empty string. No image is looked up.
        /// </summary>
        public string BaseProductImage
        {
            get { return string.Empty; }
        }

        public int? ReturnScreen { get; set; }

        /// <summary>
        /// True only when SuggestedSales exists and holds at least one product.
        /// </summary>
        public bool HasSuggestedSales()
        {
            return SuggestedSales != null && SuggestedSales.Any();
        }

	

        /// <summary>
        /// One grill (customization) line for a product or composition, carrying its quantities and
        /// prices. Clone makes a shallow copy through MemberwiseClone.
        /// </summary>
        public class Grill : ICloneable, INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public void RaisePropertyChanged(string propertyName)
            {
                // take a copy to prevent thread issues
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Reads the direct children named Grill of the given element, which is usually a
            /// selected product element, and returns one Grill per child. Other child elements are
            /// ignored. A null element gives an empty collection instead of null, so callers can
            /// always enumerate the result.
            /// </summary>
            public static ObservableCollection<Grill> FromValueMeal(XElement grillElement)
            {
				var fromValueMeal = new ObservableCollection<Grill>();

                if (grillElement == null)
                    return fromValueMeal;

                foreach (var grillItem in grillElement.Elements())
                {
                    if (grillItem.Name == "Grill")
                    {
                        var grill1 = new Grill();
                        // text, code, qty, modifiers, defQty, maxQty and unitPrice must all be
                        // present. A missing one throws NullReferenceException and stops parsing
                        // of the whole list.
                        grill1.GrillName = FormatHelper.TranslateSymbols(grillItem.Attribute("text").Value);
                        grill1.Code = grillItem.Attribute("code").Value;
                        int quantity1;
                        // int.TryParse sets the out value to 0 on failure, so an unreadable number
                        // becomes 0 instead of throwing. For example, qty="x" gives Quantity 0.
                        int.TryParse(grillItem.Attribute("qty").Value, out quantity1);
                        grill1.Quantity = quantity1;
                        int modifiers;
                        int.TryParse(grillItem.Attribute("modifiers").Value, out modifiers);
                        grill1.Modifiers = modifiers;

						int defaultQuantity;
						int.TryParse(grillItem.Attribute("defQty").Value, out defaultQuantity);
						grill1.DefaultQuantity = defaultQuantity;

						int maxQuantity;
						int.TryParse(grillItem.Attribute("maxQty").Value, out maxQuantity);
						grill1.MaxQuantity = maxQuantity;

                        decimal unitPrice;
                        // Prices are parsed with the invariant culture, so "1.50" reads as 1.50
                        // whatever culture the terminal uses. An unreadable price becomes 0.
                        decimal.TryParse(grillItem.Attribute("unitPrice").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out unitPrice);
                        grill1.UnitPrice = unitPrice;

                        // totalPrice is optional and stays 0 when absent.
                        decimal totalPrice = 0;
                        if (grillItem.Attribute("totalPrice") != null)
                        {
                            decimal.TryParse(grillItem.Attribute("totalPrice").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out totalPrice);
                        }
                        grill1.TotalPrice = totalPrice;

                        // The default of 1 applies only when parentQty is absent. If the attribute
                        // is present but unreadable, TryParse sets parentQty to 0.
                        decimal parentQty = 1;
                        if (grillItem.Attribute("parentQty") != null)
                        {
                            decimal.TryParse(grillItem.Attribute("parentQty").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out parentQty);
                        }
                        grill1.ParentQty = parentQty;

                        fromValueMeal.Add(grill1);
                    }
                }
                return fromValueMeal;
            }

            private string _grillName;
            private string _code;
            private int _quantity;
            private int _modifiers;
            private int _defaultQuantity;
            private int _maxQuantity;
            private decimal _unitPrice;
            private decimal _parentQty;
            private decimal _totalPrice;
           
            
            #region Properties

            public string GrillName
            {
                get
                {
                    return _grillName;
                }
                set
                {
                    _grillName = value;
                    RaisePropertyChanged("GrillName");
                }
            }
            public string Code
            {
                get
                {
                    return _code;
                }
                set
                {
                    _code = value;
                    RaisePropertyChanged("Code");
                }
            }
            public int Quantity
            {
                get
                {
                    return _quantity;
                }
                set
                {
                    _quantity = value;
                    RaisePropertyChanged("Quantity");
                }
            }
            public int Modifiers
            {
                get
                {
                    return _modifiers;
                }
                set
                {
                    _modifiers = value;
                    RaisePropertyChanged("Modifiers");
                }
            }
            public int DefaultQuantity
            {
                get
                {
                    return _defaultQuantity;
                }
                set
                {
                    _defaultQuantity = value;
                    RaisePropertyChanged("DefaultQuantity");
                }
            }
            public int MaxQuantity
            {
                get
                {
                    return _maxQuantity;
                }
                set
                {
                    _maxQuantity = value;
                    RaisePropertyChanged("MaxQuantity");
                }
            }

            public decimal UnitPrice
            {
                get
                {
                    return _unitPrice;
                }
                set
                {
                    _unitPrice = value;
                    RaisePropertyChanged("UnitPrice");
                }
            }
            public decimal ParentQty
            {
                get
                {
                    return _parentQty;
                }
                set
                {
                    _parentQty = value;
                    RaisePropertyChanged("ParentQty");
                }
            }
            public decimal TotalPrice
            {
                get
                {
                    return _totalPrice;
                }
                set
                {
                    _totalPrice = value;
                    RaisePropertyChanged("TotalPrice");
                }
            }
            /// <summary>
            /// A plain auto-property with no change notification. This parser never fills it.
            /// MealSelectionResult copies it between Grill instances.
            /// </summary>
            public decimal? BPTotalPrice { get; set; }


            #endregion

           


            /// <summary>
            /// Every field of a Grill is a string or a value type, so the copy's values are
            /// independent of the original. The PropertyChanged backing field is copied too, so the
            /// clone notifies the same subscribers.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
        }

		/// <summary>
		/// An optional add-on to a promotion product, together with the product codes that make it
		/// free.
		/// </summary>
		public class Complement
		{
			/// <summary>
			/// Only the first Product child is used. If there is none, Product stays null and
			/// IsFreeWithAnyOf always returns false. FreeProducts entries without a code attribute
			/// are skipped instead of failing.
			/// </summary>
			public Complement(XElement complementElement)
			{
				var productNode = complementElement.Element("Product");
				if (productNode != null)
				{
					Product = Product.FromPromotion(productNode);

					var freeProductsNode = productNode.Element("FreeProducts");
					if (freeProductsNode != null)
					{
						_productCodesForFreeComplement = freeProductsNode.Elements("Product")
							.Select(p => p.Attribute("code"))
							.Where(a => a != null)
							.Select(a => a.Value)
							.ToObservable();
					}

				}

			}

			public Product Product { get; set; }

			/// <summary>
			/// True when any given code exactly equals (ordinal string match) one of the free-with
			/// codes. For example, input ["10","20"] against free codes ["20"] returns true, and
			/// ["10"] returns false. A null input sequence makes Join throw ArgumentNullException.
			/// </summary>
			public bool IsFreeWithAnyOf(IEnumerable<string> productCodes)
			{
				if (_productCodesForFreeComplement == null) return false;

				return productCodes.Join(_productCodesForFreeComplement, c => c, c => c, (c1, c2) => c1).Any();
			}

			ObservableCollection<string> _productCodesForFreeComplement;
		}

		/// <summary>
		/// One sellable item in a meal tree. It can be a top-level size option, a product inside a
		/// Choice, or a wrapper for a sub-choice or flavor. Its Choices and Compositions hold the
		/// next level down.
		/// </summary>
		public class Product : INotifyPropertyChanged, IGrillable, ICloneable
		{
			/// <summary>
			/// Only GrillCustomized is created here, so the grill methods can call Add on it.
			/// Choices, Compositions and UpsellSizes stay null until a factory fills them.
			/// </summary>
			public Product()
			{
				GrillCustomized = new ObservableCollection<Grill>();
				ChoiceChanged = false;
			}


			public event PropertyChangedEventHandler PropertyChanged;

			public void RaisePropertyChanged(string propertyName)
			{
				// take a copy to prevent thread issues
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}

            /// <summary>
            /// Parses a full value-meal product. This is the only factory that reads pricing
            /// details, sale type, CCM flags and PreSelected entries, and that parses Compositions
            /// from XML. The code attribute is required. The ProductDb lookup and the static
            /// sale-type check make this method depend on the order in which products are parsed.
            /// </summary>
            public static Product FromValueMeal(XElement productElement)
			{
				var fromValueMeal = new Product();

				var codeAttr = productElement.Attribute("code");
				var nameAttr = productElement.Attribute("name");
				var defualtNameAttr = productElement.Attribute("defaultName");

				var sizeNameAttr = productElement.Attribute("sizeName");
			    var priceAttr = productElement.Attribute("price");
			    var pricePerUnitAttr = productElement.Attribute("pricePerUnitValue");
			    var pricePerUnitLabelUnit = productElement.Attribute("pricePerUnitLabelUnit");
			    var pricePerUnitValueBaselineUnit = productElement.Attribute("pricePerUnitBaselineUnitofMeasure");
                var extraPriceAttr = productElement.Attribute("extraPrice");
                var upsellingPriceAttr = productElement.Attribute("upsellingPrice");
			    var upsellingPriceFlexibleChoiceAttr = productElement.Attribute("upsellingPriceFlexibleChoice");
                var imageAttr = productElement.Attribute("image");
			    var qtyAttr = productElement.Attribute("qty");
			    var sizeAttr = productElement.Attribute("size");
			    var upsellSizesNode = productElement.Element("Sizes");
			    var deliveryLaterAttr = productElement.Attribute("deliveryLater");
			    var isSelectedAttr = productElement.Attribute("isSelected");
			    var disclaimerImageAttr = productElement.Attribute("legalDisclaimerImage");
			    var disclaimerTextAttr = productElement.Attribute("legalDisclaimerText");
			    var isMultiChoice = productElement.Attribute("isMultiChoice");
                var showNutrition = productElement.Attribute("showNutrition");
                var parentExcludedInNutritionalAccount = productElement.Attribute("excludedInNutritionalAccount");

                // Optional flags and texts are set only when their attribute exists, so absent
                // ones keep false or null.
                if (parentExcludedInNutritionalAccount != null)
                {
                    fromValueMeal.IsExcludedInNutritionalAccount = XmlHelper.ParseValue(parentExcludedInNutritionalAccount, bool.TryParse);
                }

                var energyAttribute = productElement.Attribute("energy");
                if (energyAttribute != null)
                {
                    fromValueMeal.Energy = energyAttribute.Value;
                }

                var energyAttributeBase = productElement.Attribute("energyBase");
                if (energyAttributeBase != null)
                {
                    fromValueMeal.EnergyBase = energyAttributeBase.Value;
                }

                var energyConfigured = productElement.Attribute("configuredEnergy");
                if (energyConfigured != null)
                {
                    fromValueMeal.EnergyConfigured = energyConfigured.Value;
                }

		        var energyUnformated = productElement.Attribute("energyUnformated");
		        if (energyUnformated != null)
		        {
		            fromValueMeal.EnergyUnformated = energyUnformated.Value;
		        }

		        var energySuffix = productElement.Attribute("energySuffix");
                if (energySuffix != null)
                {
                    fromValueMeal.EnergySuffix = energySuffix.Value;
                }

                var energyMask = productElement.Attribute("energyMask");
                if (energyMask != null)
                {
                    fromValueMeal.EnergyMask = energyMask.Value;
                }

                var customEnergySuffix = productElement.Attribute("customSuffix");
                //if there is a custom suffix but not a energy element then the value is already 'parsed' in the element on XML side.
                if (customEnergySuffix != null && energyAttribute != null && !string.IsNullOrEmpty(customEnergySuffix.Value))
                {
                    // This appends to the Energy already set above, so the energy attribute must
                    // be read before this step or the suffix would attach to null.
                    fromValueMeal.Energy = fromValueMeal.Energy + FormatHelper.Translate_I18N(customEnergySuffix.Value);
                }

				// A missing code attribute throws NullReferenceException. Code must be set before
				// the ProductDb lookup below, which uses it.
				fromValueMeal.Code = codeAttr.Value;
				if(nameAttr != null){
					fromValueMeal.Name = FormatHelper.TranslateSymbols(nameAttr.Value);
				}
				if (defualtNameAttr != null)
				{
					fromValueMeal.DefaultLanguageName = FormatHelper.TranslateSymbols(defualtNameAttr.Value);
				}
				if(sizeNameAttr != null){
					fromValueMeal.SizeName = FormatHelper.TranslateSymbols(sizeNameAttr.Value);
				}

                // Image is reset to null explicitly, then overwritten only when an image attribute
                // exists.
                fromValueMeal.Image = null;
                if (imageAttr != null)
                {
                    fromValueMeal.Image = imageAttr.Value;
                }

			    fromValueMeal.Quantity = XmlHelper.ParseValue(qtyAttr, int.TryParse);
                // ShowPrice is true only for a non-blank price. Price is still passed to
                // ParseCurrency even when the attribute is absent.
                fromValueMeal.ShowPrice = priceAttr != null && !string.IsNullOrWhiteSpace(priceAttr.Value);
			    fromValueMeal.Price = FormatHelper.ParseCurrency(priceAttr);
                // A missing attribute yields -1 as a "no value" marker. decimal.Parse throws
                // FormatException on unreadable text. The value is rounded up to cents, for
                // example 2.341 becomes 234.1, then 235, then 2.35. The marker stays negative: -1
                // × 100 = -100, ceiling -100, giving -1.
                var pricePerUnitValue = pricePerUnitAttr != null ? decimal.Parse(pricePerUnitAttr.Value, NumberStyles.Number, FormatHelper.NFI_DEFAULT) : -1;
                pricePerUnitValue = Math.Ceiling(pricePerUnitValue * 100) / 100;
                // The translation key is built from the label unit. When translation returns the
                // key text itself, PricePerUnit is set to null so no label shows. Otherwise {0}
                // receives the value formatted with the session's number format and {1} the
                // reference unit. A missing session format makes ToString fall back to the current
                // culture.
                if (pricePerUnitValue >= 0)
                {
                    var currentNFI = Global.Session.Get("NumberFormatInfo") as NumberFormatInfo;
                    var unitLabelText = pricePerUnitLabelUnit != null ? pricePerUnitLabelUnit.Value : string.Empty;
                    var referenceUnitText = pricePerUnitValueBaselineUnit != null ? pricePerUnitValueBaselineUnit.Value : string.Empty;
                    var keyString = "CSO_MSG_PRICE_PER_UNIT_" + unitLabelText;
                    var translatedString = FormatHelper.Translate_I18N(keyString);
                    fromValueMeal.PricePerUnit = keyString == translatedString ? null : string.Format(translatedString, pricePerUnitValue.ToString("N", currentNFI), referenceUnitText);
                }

			    // upsellingPrice becomes LiftPrice. extraPrice and upsellingPriceFlexibleChoice
			    // fall back to 0 when absent.
			    fromValueMeal.LiftPrice = FormatHelper.ParseCurrency(upsellingPriceAttr);

                fromValueMeal.ExtraPrice = extraPriceAttr != null ? FormatHelper.ParseCurrency(extraPriceAttr) : 0;

                fromValueMeal.LiftPriceFlexibleChoice = upsellingPriceFlexibleChoiceAttr != null ? FormatHelper.ParseCurrency(upsellingPriceFlexibleChoiceAttr) : 0;

                fromValueMeal.Size = XmlHelper.ParseValue(sizeAttr, int.TryParse);

                // HasAutoChoice is a public field, so setting it raises no notification.
                var hasAutoChoiceAttr = productElement.Attribute("hasAutoChoice");
                if (hasAutoChoiceAttr != null)
                {
                    fromValueMeal.HasAutoChoice = XmlHelper.ParseValue(hasAutoChoiceAttr, bool.TryParse);
                }

                    // Sale type is derived from the product database. Eat-in only gives "EATIN",
                    // take-out only gives "TAKEOUT", and both, neither or no availability data
                    // give an empty string. A product missing from the database keeps
                    // ProductSaleType null, which never triggers the block below.
                    var prod = NewPOSHelper.ProductDb[fromValueMeal.Code];
                if (prod != null)
                {
                    if (prod.AvailabilityBySaleType != null && prod.AvailabilityBySaleType.EatIn && !prod.AvailabilityBySaleType.TakeOut)
                    {
                        fromValueMeal.ProductSaleType = "EATIN";
                    }
                    else if (prod.AvailabilityBySaleType != null && !prod.AvailabilityBySaleType.EatIn && prod.AvailabilityBySaleType.TakeOut)
                    {
                        fromValueMeal.ProductSaleType = "TAKEOUT";
                    }
                    else
                    {
                        fromValueMeal.ProductSaleType = string.Empty;
                    }
                }

                if (isSelectedAttr != null)
                {
                    fromValueMeal.IsSelected = XmlHelper.ParseValue(isSelectedAttr, bool.TryParse);
                }

                // ProductSaleTypeBase is static and is not reset here, so it carries over between
                // parses. A selected product records its sale type as the base. A later unselected
                // product with a different non-empty type is blocked when validation is on. For
                // example, base "EATIN" with a product of "TAKEOUT" is blocked, and one with "" is
                // not. A product parsed before the selected one is compared against whatever base
                // an earlier parse left.
                if (fromValueMeal.IsSelected)
                {
                    ProductSaleTypeBase = fromValueMeal.ProductSaleType;
                }
                else if (!string.IsNullOrEmpty(ProductSaleTypeBase) && !string.IsNullOrEmpty(fromValueMeal.ProductSaleType) && !fromValueMeal.ProductSaleType.Equals(ProductSaleTypeBase) && Global.EnableSaleTypeValidation)
                {
                    fromValueMeal.BlockProductWithDifferentSaleType = true;
                }

				// Compositions receive their 0-based position among the Composition siblings as
				// Index.
				fromValueMeal.Choices = productElement.Elements("Choice")
									.Select(e => Choice.FromValueMeal(e))
									.ToObservable();

                fromValueMeal.Compositions = productElement.Elements("Composition")
                                   .Select((c, i) => new Composition(c, i))
                                   .ToObservable();

                var showGrillOnSaleAttr = productElement.Attribute("showGrillOnSale");
                if (showGrillOnSaleAttr != null)
                    fromValueMeal.ShowGrillOnSale = XmlHelper.ParseValue(showGrillOnSaleAttr, bool.TryParse);
                // HideCustomizeOnSale is computed once here. Later changes to ShowGrillOnSale do
                // not update it.
                fromValueMeal.HideCustomizeOnSale = !fromValueMeal.ShowGrillOnSale;

                // UpsellSizes is non-null after this factory, and empty when there is no Sizes
                // child. The size-based UpgradeProductChoice relies on that, because it reads
                // UpsellSizes without a null check.
                if (upsellSizesNode != null)
				{
                    fromValueMeal.UpsellSizes = upsellSizesNode.Elements("Size")
                                           .Select(s => new UpsellSize(s))
                                           .ToObservable();
				}
				else
				{
                    fromValueMeal.UpsellSizes = new ObservableCollection<UpsellSize>();
				}

				fromValueMeal.DeliverableLater = deliveryLaterAttr != null && XmlHelper.ParseValue(deliveryLaterAttr, bool.TryParse);

                // Value-meal products are never free. Only FromPromotion reads the free attribute.
                fromValueMeal.IsFree = false;

				if(disclaimerImageAttr != null)
                {
                    fromValueMeal.DisclaimerImage = disclaimerImageAttr.Value;
                }

                if(disclaimerTextAttr != null)
                {
                    fromValueMeal.DisclaimerText = disclaimerTextAttr.Value;
                }

                //Because the value has the string "true, false" this way it is interpreted correctly
                if(isMultiChoice != null)
                {
                    fromValueMeal.IsMultiChoice = XmlHelper.ParseValue(isMultiChoice, bool.TryParse);
                }

                if (showNutrition != null)
                {
                    fromValueMeal.ShowNutrition = XmlHelper.ParseValue(showNutrition, bool.TryParse);
                }

			    // Parsed products are real items. FromSubChoice is the only place that sets this
			    // to true.
			    fromValueMeal.IsSubChoice = false;

                // When isTimeRestricted is present, even as "false", timeRestrictionsPeriod must
                // also be present, or NullReferenceException is thrown.
                var isTimeRestricted = productElement.Attribute("isTimeRestricted");
                if (isTimeRestricted != null)
                {
                    fromValueMeal.IsTimeRestricted = XmlHelper.ParseValue(isTimeRestricted, bool.TryParse); 
                    fromValueMeal.TimeRestrictionsPeriod = productElement.Attribute("timeRestrictionsPeriod").Value;
                }

                // Both allergen flags go through ParseValue without a presence check, so
                // XmlHelper's handling of a missing attribute decides them.
                fromValueMeal.HasAllergenItems = XmlHelper.ParseValue(productElement.Attribute("hasAllergens"), bool.TryParse);
                fromValueMeal.HasSignaledAllergenItems = XmlHelper.ParseValue(productElement.Attribute("hasSignaledAllergens"), bool.TryParse);

                if (productElement.Attribute("isGrillable") != null)
                {
                    fromValueMeal.IsGrillable = XmlHelper.ParseValue(productElement.Attribute("isGrillable"), bool.TryParse);
                }

                if (productElement.Attribute("isMonopoly") != null)
                {
                    fromValueMeal.IsMonopoly = XmlHelper.ParseValue(productElement.Attribute("isMonopoly"), bool.TryParse);
                }

                // CartGrillCustomized starts empty here and is filled later by
                // AddGrillChangeChoice for products found inside choices.
                fromValueMeal.CartGrillCustomized = new ObservableCollection<Grill>();
                fromValueMeal.IsCCM = productElement.Attribute("isCCM") != null && XmlHelper.ParseValue(productElement.Attribute("isCCM"), bool.TryParse);

                fromValueMeal.ShowCCMPrice = productElement.Attribute("showCCMPrice") != null && XmlHelper.ParseValue(productElement.Attribute("showCCMPrice"), bool.TryParse);

                // PreSelected is filled only when the PreSelected child has child elements. Each
                // Product child becomes a MealSelectionResult, which parses its own nested
                // products. Otherwise PreSelected stays null unless Sizes assigns it later.
                var solvePurchaseElement = productElement.Element("PreSelected");
                if (solvePurchaseElement != null && solvePurchaseElement.HasElements)
                {
                    fromValueMeal.PreSelected = solvePurchaseElement.Elements("Product").Select(e => new MealSelectionResult(e)).ToObservable();
                }
				return fromValueMeal;
			}

            /// <summary>
            /// Replays one make-meal selection. It finds the first composition with the selected
            /// code and appends the grills parsed from the element's Grill children. A non-empty
            /// appliedGrills value is stored with the prefix "APPLIED:". Unlike
            /// AddGrillChangeChoice, it neither recurses into child products nor changes Quantity.
            /// Calling it twice adds the grills twice.
            /// </summary>
            public void AddGrillMakeMeal(XElement selectedProduct)
            {
                var code = selectedProduct.Attribute("code").Value;
                // Compositions must be non-null. Both factories and FromSubChoice/FromFlavorChoice
                // set it, but FromPromotionUpsell does not.
                var product = Compositions.FirstOrDefault(p => p.Code.Equals(code));
                var appliedGrillsAttr = selectedProduct.Attribute("appliedGrills");
                if (product != null)
                {
                    ObservableCollection<Grill> grill = Grill.FromValueMeal(selectedProduct);
                    grill.ForEach(product.GrillCustomized.Add);

                    if (appliedGrillsAttr != null && appliedGrillsAttr.Value.Length > 0)
                    {
                        product.AppliedGrill = "APPLIED:" + appliedGrillsAttr.Value;
                    }
                }

            }

            /// <summary>
            /// Searches depth first. A product that has choices is never a match itself; only its
            /// choices' products are searched. A leaf whose code matches is stored even if a match
            /// was already found, so a later matching leaf in the same list replaces an earlier
            /// one. The method uses no instance state.
            /// </summary>
            public Product FindProductInChoiceList(ObservableCollection<Product> products, string code)
            {
                Product productFound = null;
                if (products != null)
                {
                    products.ForEach(p =>
                    {
                        if (p.Choices != null && p.Choices.Any())
                        {
                            p.Choices.ForEach(c =>
                            {
                                if (productFound == null)
                                {
                                    productFound = FindProductInChoiceList(c.Products, code);
                                }
                            });
                        }
                        else
                        {
                            if (p.Code.Equals(code))
                            {
                                productFound = p;
                            }
                        }
                    });
                }
                return productFound;
            }

            /// <summary>
            /// Replays one change-choice selection and then recurses into its child Product
            /// elements. The grills go either to the next unused composition with the selected
            /// code, or, when none is left, to this product (if its code matches) and to every
            /// matching product inside its choices. qtyCartItem is required and int.Parse throws on
            /// unreadable text.
            /// </summary>
            public void AddGrillChangeChoice(XElement selectedProduct, ICollection<int> usedCompositions)
            {
                var code = selectedProduct.Attribute("code").Value;
                var appliedGrillsAttr = selectedProduct.Attribute("appliedGrills");
                var signaledAllergens = selectedProduct.Attribute("hasSignaledAllergens");

                var IsTakeOutQuantityMaxEatInQuantity = Global.IsTakeOutQuantityMaxEatInQuantity;
                var qtyCartItem = int.Parse(selectedProduct.Attribute("qtyCartItem").Value);
                // When the take-out rule is on, a take-out sale uses qtyCartItem, and any other
                // sale keeps the larger of qtyCartItem and the current Quantity. For example,
                // Quantity 2 and qtyCartItem 1 in an eat-in sale gives 2. Each recursive call
                // repeats this step with the child's qtyCartItem.
                var qty = IsTakeOutQuantityMaxEatInQuantity ? (Global.CurrentSaleType == SaleType.TakeOut ? qtyCartItem : (qtyCartItem > this.Quantity ? qtyCartItem : this.Quantity)) : qtyCartItem;

                this.Quantity = qty;

                // The set holds the hash of each composition already filled. Composition does not
                // override GetHashCode, so this is the per-instance default hash. This lets
                // repeated codes fill successive compositions: two compositions with code "5" and
                // two selected children with code "5" fill the first and then the second.
                var composition = Compositions.FirstOrDefault(p => p.Code.Equals(code) && !usedCompositions.Contains(p.GetHashCode()));
                if (composition != null)
                {
                    ObservableCollection<Grill> grill = Grill.FromValueMeal(selectedProduct);
                    grill.ForEach(composition.GrillCustomized.Add);

                    if (appliedGrillsAttr != null && appliedGrillsAttr.Value.Length > 0)
                    {
                        composition.AppliedGrill = appliedGrillsAttr.Value;
                    }
                    else
                    {
                        composition.AppliedGrill = string.Empty;
                    }

                    usedCompositions.Add(composition.GetHashCode());
                }
                else
                {
                    // A matching top-level product stores its grills in
                    // GrillCustomized/AppliedGrill. Products found inside choices use the Cart*
                    // properties instead.
                    if (this.Code == code)
                    {
                        ObservableCollection<Grill> grill = Grill.FromValueMeal(selectedProduct);
                        grill.ForEach(this.GrillCustomized.Add);

                        if (appliedGrillsAttr != null && appliedGrillsAttr.Value.Length > 0)
                        {
                            this.AppliedGrill = appliedGrillsAttr.Value;
                        }
                        else
                        {
                            this.AppliedGrill = string.Empty;
                        }
                    }

                    var choicesChildren = this.Choices;

                    // Every choice is searched, so a code present in several choices gives grills
                    // to each match. Choices must be non-null here.
                    choicesChildren.ForEach(p =>
                    {
                        Product productChange = FindProductInChoiceList(p.Products, code);
                        if (productChange != null)
                        {
                            ObservableCollection<Grill> grill = Grill.FromValueMeal(selectedProduct);
                            grill.ForEach(productChange.CartGrillCustomized.Add);

                            if (appliedGrillsAttr != null && appliedGrillsAttr.Value.Length > 0)
                            {
                                productChange.CartAppliedGrill = appliedGrillsAttr.Value;
                            }
                            else
                            {
                                // An empty appliedGrills gives null in CartAppliedGrill, while
                                // AppliedGrill above receives an empty string.
                                productChange.CartAppliedGrill = null;
                            }

                            if (signaledAllergens != null)
                            {
                                productChange.HasSignaledAllergenItems = XmlHelper.ParseValue(signaledAllergens, bool.TryParse);
                            }
                            else
                            {
                                productChange.HasSignaledAllergenItems = false;
                            }

                        }
                    });
                }

                    // The same usedCompositions set is passed down, so compositions filled by a
                    // parent element stay taken for its children.
                    foreach (var childProduct in selectedProduct.Elements("Product"))
                {
                    AddGrillChangeChoice(childProduct, usedCompositions);
                }

            }

         

			/// <summary>
			/// Parses a promotion product. It reads no pricing details, sale type, grill or CCM
			/// flags. Compositions is always empty, so AddGrillMakeMeal never finds a match on such
			/// a product. The code attribute is required.
			/// </summary>
			public static Product FromPromotion(XElement productElement)
			{
				var fromPromotion = new Product();

				var codeAttr = productElement.Attribute("code");
				var sizeAttr = productElement.Attribute("size");
				var nameAttr = productElement.Attribute("name");
				var priceAttr = productElement.Attribute("price");
				var imageAttr = productElement.Attribute("image");
				var upsellSizesNode = productElement.Element("Sizes");
				var freeAttr = productElement.Attribute("free");
				var complementNode = productElement.Element("Complement");
				var disclaimerImageAttr = productElement.Attribute("legalDisclaimerImage");
				var disclaimerTextAttr = productElement.Attribute("legalDisclaimerText");
				var isMultiChoice = productElement.Attribute("isMultiChoice");
                var showNutrition = productElement.Attribute("showNutrition");

                var energyAttribute = productElement.Attribute("energy");
                if (energyAttribute != null)
                {
                    fromPromotion.Energy = energyAttribute.Value;
                }

				fromPromotion.Code = codeAttr.Value;
				fromPromotion.Size = XmlHelper.ParseValue(sizeAttr, int.TryParse);
				if (nameAttr != null)
				{
					fromPromotion.Name = FormatHelper.TranslateSymbols(nameAttr.Value);
				}
				// Unlike FromValueMeal, the price is trimmed, so a whitespace-only price hides the
				// price the same way.
				fromPromotion.ShowPrice = !(priceAttr == null || priceAttr.Value.Trim().Length == 0);
				fromPromotion.Price = FormatHelper.ParseCurrency(priceAttr);
				if (imageAttr != null)
				{
					fromPromotion.Image = imageAttr.Value;
				}

				fromPromotion.Choices = productElement.Elements("Choice")
									.Select(Choice.FromPromotion)
									.ToObservable();

				fromPromotion.Compositions = new ObservableCollection<Composition>();

				if (upsellSizesNode != null)
				{
                    fromPromotion.UpsellSizes = upsellSizesNode.Elements("Size")
                                       .Select(s => new UpsellSize(s))
                                       .ToObservable();
				}
				else
				{
                    fromPromotion.UpsellSizes = new ObservableCollection<UpsellSize>();
				}

				// IsFree changes only when the free attribute exists. Otherwise it keeps the field
				// default of false.
				if (freeAttr != null)
				{
					fromPromotion.IsFree = XmlHelper.ParseValue(freeAttr, bool.TryParse);
				}

				if (complementNode != null)
				{
					fromPromotion.Complement = new Complement(complementNode);
				}

				if(disclaimerImageAttr != null)
				{
					fromPromotion.DisclaimerImage = disclaimerImageAttr.Value;
				}

				if(disclaimerTextAttr != null)
				{
					fromPromotion.DisclaimerText = disclaimerTextAttr.Value;
				}

				//Because the value has the string "true, false" this way it is interpreted correctly
				if(isMultiChoice != null)
				{
					fromPromotion.IsMultiChoice = XmlHelper.ParseValue(isMultiChoice, bool.TryParse);
				}

                if (showNutrition != null)
                {
                    fromPromotion.ShowNutrition = XmlHelper.ParseValue(showNutrition, bool.TryParse);
                }

			    fromPromotion.IsSubChoice = false;


                var isTimeRestricted = productElement.Attribute("isTimeRestricted");
                if (isTimeRestricted != null)
                {
                    fromPromotion.IsTimeRestricted = XmlHelper.ParseValue(isTimeRestricted, bool.TryParse);
                    fromPromotion.TimeRestrictionsPeriod = productElement.Attribute("timeRestrictionsPeriod").Value;
                }

                fromPromotion.HasAllergenItems = XmlHelper.ParseValue(productElement.Attribute("hasAllergens"), bool.TryParse);
                fromPromotion.HasSignaledAllergenItems = XmlHelper.ParseValue(productElement.Attribute("hasSignaledAllergens"), bool.TryParse);

				return fromPromotion;
			}

            /// <summary>
            /// Builds a lightweight product from an upsell entry, with ShowPrice forced on.
            /// Choices, Compositions and UpsellSizes stay null, so IsValueMeal and IsUpsellableTo
            /// return false and GetAllChildProducts returns nothing for it.
            /// </summary>
            public static Product FromPromotionUpsell(UpsellSize upsell)
            {
                var fromPromotion = new Product();
                fromPromotion.Code = upsell.Code;
                fromPromotion.Size = upsell.Size;
                fromPromotion.Name = upsell.Name;
                fromPromotion.ShowPrice = true;
                fromPromotion.Price = upsell.Price;
                fromPromotion.Image = upsell.Image;
                fromPromotion.ShowNutrition = upsell.ShowNutrition;
                return fromPromotion;
            }

            /// <summary>
            /// Wraps a nested Choice as a product whose only Choice is that sub-choice. This makes
            /// IsValueMeal true and lets GetAllChildProducts descend into it. It changes the passed
            /// choice by setting its DefaultQuantity to 1. IsSubChoice keeps these wrappers out of
            /// upsell checks.
            /// </summary>
            public static Product FromSubChoice(Choice subChoice)
			{
				var fromSubChoice = new Product();
				fromSubChoice.Code = subChoice.Code;
				fromSubChoice.Name = subChoice.Name;
				fromSubChoice.Image = subChoice.Image;
				fromSubChoice.Compositions = new ObservableCollection<Composition>();
				fromSubChoice.Choices = new ObservableCollection<Choice>();
				fromSubChoice.UpsellSizes = new ObservableCollection<UpsellSize>();
                fromSubChoice.Energy = subChoice.Energy;
                fromSubChoice.IsExcludedInNutritionalAccount = subChoice.IsExcludedInNutritionalAccount;
                subChoice.DefaultQuantity = 1;
				fromSubChoice.Choices.Add(subChoice);
				fromSubChoice.IsSubChoice = true;
		
				return fromSubChoice;
			}

            /// <summary>
            /// Wraps a Flavor choice in the same way, setting the flavor's DefaultQuantity to 1 and
            /// marking the product with IsFlavor instead of IsSubChoice.
            /// </summary>
            public static Product FromFlavorChoice(Choice flavor)
            {
                var fromFlavor = new Product();
                fromFlavor.Code = flavor.Code;
                fromFlavor.Name = flavor.Name;
                fromFlavor.Image = flavor.Image;
                fromFlavor.Compositions = new ObservableCollection<Composition>();
                fromFlavor.Choices = new ObservableCollection<Choice>();
                fromFlavor.UpsellSizes = new ObservableCollection<UpsellSize>();
                fromFlavor.Energy = flavor.Energy;
                flavor.DefaultQuantity = 1;
                fromFlavor.Choices.Add(flavor);
                fromFlavor.IsFlavor = true;
                return fromFlavor;
            }

			public string Code
			{
				get { return _code; }
				set
				{
					_code = value;
					RaisePropertyChanged("Code");
				}
			}

			public string Name
			{
				get { return _name; }
				set
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}

			public string DefaultLanguageName
			{
				get { return _defaultLanguageName; }
				set
				{
					_defaultLanguageName = value;
					RaisePropertyChanged("DefaultLanguageName");
				}
			}

			public string SizeName
			{
				get { return _sizeName; }
				set
				{
					_sizeName = value;
					RaisePropertyChanged("SizeName");
				}
			}

			public decimal Price
			{
				get { return _price; }
				set
				{
					_price = value;
					RaisePropertyChanged("Price");
				}
			}

            public string PricePerUnit
            {
                get { return _pricePerUnit; }
                set
                {
                    _pricePerUnit = value;
                    RaisePropertyChanged("PricePerUnit");
                }
            }

			/// <summary>
			/// LiftPrice is nullable, but FromValueMeal always assigns the result of ParseCurrency.
			/// </summary>
			public decimal? LiftPrice
			{
				get { return _liftPrice; }
				set
				{
					_liftPrice = value;
					RaisePropertyChanged("LiftPrice");
				}
			}

			public string Image
			{
				get { return _image; }
				set
				{
					_image = value;
					RaisePropertyChanged("Image");
				}
			}

			public int Quantity
			{
				get { return _quantity; }
				set
				{
					_quantity = value;
					RaisePropertyChanged("Quantity");
				}
			}

			public int Size
			{
				get { return _size; }
				set
				{
					_size = value;
					RaisePropertyChanged("Size");
				}
			}

			public bool DeliverableLater
			{
				get { return _deliveryLater; }
				set
				{
					_deliveryLater = value;
					RaisePropertyChanged("DeliverableLater");
				}
			}

			public bool IsSelected
			{
				get { return _isSelected; }
				set
				{
					_isSelected = value;
					RaisePropertyChanged("IsSelected");
				}
			}

			public bool IsFree
			{
				get { return _isFree; }
				set
				{
					_isFree = value;
					RaisePropertyChanged("IsFree");
				}
			}

			public Complement Complement
			{
				get { return _complement; }
				set
				{
					_complement = value;
					RaisePropertyChanged("Complement");
				}
			}

			public bool IsNonChoice
			{
				get { return _isNonChoice; }
				set
				{
					_isNonChoice = value;
					RaisePropertyChanged("IsNonChoice");
				}
			}

			public bool ShowPrice
			{
				get { return _showPrice; }
				set
				{
					_showPrice = value;
					RaisePropertyChanged("ShowPrice");
				}
			}

			public string DisclaimerText
			{
				get { return _disclaimerText; }
				set
				{
					_disclaimerText = value;
					RaisePropertyChanged("DisclaimerText");
				}
			}

			public string DisclaimerImage
			{
				get { return _disclaimerImage; }
				set
				{
					_disclaimerImage = value;
					RaisePropertyChanged("DisclaimerImage");
				}
			}

			public bool IsMultiChoice
			{
				get { return _isMultiChoice; }
				set
				{
					_isMultiChoice = value;
					RaisePropertyChanged("IsMultiChoice");
				}
			}

			public bool IsSubChoice
			{
				get { return _isSubChoice; }
				set
				{
					_isSubChoice = value;
					RaisePropertyChanged("IsSubChoice");
				}
			}

            public bool IsFlavor
            {
                get { return _isFlavor; }
                set
                {
                    _isFlavor = value;
                    RaisePropertyChanged("IsFlavor");
                }
            }

            public bool IsPromoFlavor
            {
                get { return _isPromoFlavor; }
                set
                {
                    _isPromoFlavor = value;
                    RaisePropertyChanged("IsPromoFlavor");
                }
            }


		   
            public bool IsExcludedInNutritionalAccount
            {
                get { return _isExcludedInNutritionalAccount; }
                set
                {
                    _isExcludedInNutritionalAccount = value;
                    RaisePropertyChanged("IsExcludedInNutritionalAccount");
                }
            }

            public bool IsSoldOut
            {
                get { return _isSoldOut; }
                set
                {
                    _isSoldOut = value;
                    RaisePropertyChanged("IsSoldOut");
                }
            }


            public bool ShowNutrition
            {
                get { return _showNutrition; }
                set
                {
                    _showNutrition = value;
                    RaisePropertyChanged("ShowNutrition");
                }
            }

            public string Energy
            {
                get { return _energy; }
                set
                {
                    _energy = value;
                    RaisePropertyChanged("Energy");
                }
            }

            public string EnergyBase
            {
                get { return _energyBase; }
                set
                {
                    _energyBase = value;
                    RaisePropertyChanged("EnergyBase");
                }
            }

			public string EnergyConfigured
			{
				get { return _energyConfigured; }
				set
				{
					_energyConfigured = value;
					RaisePropertyChanged("EnergyConfigured");
				}
			}

            public string EnergySuffix
            {
                get { return _energySuffix; }
                set
                {
                    _energySuffix = value;
                    RaisePropertyChanged("EnergySuffix");
                }
            }

            public string EnergyMask
            {
                get { return _energyMask; }
                set
                {
                    _energyMask = value;
                    RaisePropertyChanged("EnergyMask");
                }
            }

		    public string EnergyUnformated
		    {
                 get { return _energyUnformated; }
                set
                {
                    _energyUnformated = value;
                    RaisePropertyChanged("EnergyUnformated");
                }
            }

            public string ProductSaleType
            {
                get { return _productSaleType; }
                set
                {
                    _productSaleType = value;
                    RaisePropertyChanged("ProductSaleType");
                }
            }

            public bool BlockProductWithDifferentSaleType
            {
                get { return _blockProductWithDifferentSaleType; }
                set
                {
                    _blockProductWithDifferentSaleType = value;
                    RaisePropertyChanged("BlockProductWithDifferentSaleType");
                }
            }

            public bool HasAllergenItems
            {
                get { return _hasAllergensItems; }
                set
                {
                    _hasAllergensItems = value;
                    RaisePropertyChanged("HasAllergenItems");
                }
            }

            /// <summary>
            /// One value shared by every Product. FromValueMeal writes it whenever it parses a
            /// selected product, and compares against it for every unselected one.
            /// </summary>
            public static string ProductSaleTypeBase { get; set; }

            public bool HasSignaledAllergenItems
            {
                get { return _hasSignaledAllergenItems; }
                set
                {
                    _hasSignaledAllergenItems = value;
                    RaisePropertyChanged("HasSignaledAllergenItems");
                }
            }


            /// <summary>
            /// Looks at this product and its compositions one level down only. Disclaimers on
            /// products inside Choices are not considered.
            /// </summary>
            public bool IsProductOrCompositionRequireDisclaimer()
            {
                if (!string.IsNullOrEmpty(DisclaimerImage) || !string.IsNullOrEmpty(DisclaimerText))
                {
                    return true;
                }

                if (Compositions != null)
                {
                    foreach (var composition in Compositions)
                    {
                        if (!string.IsNullOrEmpty(composition.DisclaimerImage) ||
                            !string.IsNullOrEmpty(composition.DisclaimerText))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            public bool ShowPrevious
            {
                get { return _showPrevious; }
                set
                {
                    _showPrevious = value;
                    RaisePropertyChanged("ShowPrevious");
                }
            }

            //Because composition has it's own classification, the logic must be updated.
            public bool IsValueMeal()
            {
                // A product with any Choices is a value meal. Without choices, it still counts
                // when at least one composition has choices. For example, no Choices and
                // compositions [none, one with 2 choices] returns true.
                if (this.Choices == null || !this.Choices.Any()) 
                {
                    return Compositions != null && Compositions.Any(m => m.Choices != null && m.Choices.Any());
                }
                return true;
            }

			public ObservableCollection<Choice> Choices
			{
				get { return _choices; }
				set
				{
					_choices = value;
					RaisePropertyChanged("Choices");
				}
			}

            public ObservableCollection<Composition> Compositions
            {
                get { return _compositions; }
                set
                {
                    _compositions = value;
                    RaisePropertyChanged("Compositions");
                }
            }

			public ObservableCollection<Product> Products
			{
				get { return _products; }
				set
				{
					_products = value;
					RaisePropertyChanged("Products");
				}
			}


			public ObservableCollection<UpsellSize> UpsellSizes
			{
				get { return _upsellSizes; }
				set
				{
					_upsellSizes = value;
					RaisePropertyChanged("UpsellSizes");
				}
			}


            /// <summary>
            /// Replaces GrillCustomized with a new collection instead of clearing the old one, so
            /// code still holding the old list keeps the previous grills. GrillOperations is set to
            /// null before the new value, which raises two notifications.
            /// </summary>
            public void ApplyGrill(IEnumerable<Grill> grillInformation, string grillOperations, bool hasSignaledAllergen)
            {
                GrillCustomized = new ObservableCollection<Grill>();
                GrillOperations = null; 

                grillInformation.ForEach(this.GrillCustomized.Add);
                GrillOperations = grillOperations;
                HasSignaledAllergenItems = hasSignaledAllergen;
            }

            public ObservableCollection<Grill> GrillCustomized
            {
                get
                {
                    return _grillCustomized;
                }
                set
                {
                    _grillCustomized = value;
                    RaisePropertyChanged("GrillCustomized");
                }
            }

            /// <summary>
            /// Plain auto-property with no notification. AddGrillMakeMeal writes it with an
            /// "APPLIED:" prefix, while AddGrillChangeChoice writes the raw value or an empty
            /// string.
            /// </summary>
            public string AppliedGrill { get; set; }
          
            /// <summary>
            /// Alias for HasSignaledAllergenItems, so both names read the same field. Setting it
            /// raises notifications for both names. It exists to satisfy IGrillable.
            /// </summary>
            public bool _HasSignaledAllergenItems
            {
                get
                {
                    return HasSignaledAllergenItems;
                }

                set
                {
                    HasSignaledAllergenItems = value;
                    RaisePropertyChanged("_HasSignaledAllergenItems");
                }
            }

            /// <summary>
            /// The getter computes IsValueMeal(). The setter ignores the value and only raises the
            /// notification.
            /// </summary>
            bool IGrillable.IsValueMeal
            {
                get { return IsValueMeal(); }
                set { RaisePropertyChanged("IsValueMeal"); }
            }

            public string GrillOperations
            {
                get
                {
                    return _grillOperations;
                }
                set
                {
                    _grillOperations = value;
                    RaisePropertyChanged("GrillOperations");
                }
            }

            /// <summary>
            /// Filled by AddGrillChangeChoice for products matched inside choices, and read by
            /// MealSelectionResult(Product) to snapshot grills.
            /// </summary>
            public ObservableCollection<Grill> CartGrillCustomized
            {
                get
                {
                    return _cartGrillCustomized;
                }
                set
                {
                    _cartGrillCustomized = value;
                    RaisePropertyChanged("CartGrillCustomized");
                }
            }

            public string CartAppliedGrill
            {
                get
                {
                    return _cartAppliedGrill;
                }
                set
                {
                    _cartAppliedGrill = value;
                    RaisePropertyChanged("CartAppliedGrill");
                }
            }

		

            /// <summary>
            /// True when any upsell entry has exactly the given size. A null UpsellSizes gives
            /// false.
            /// </summary>
            public bool IsUpsellableTo(int size)
            {
                return UpsellSizes != null && UpsellSizes.Any(us => us.Size == size);
            }
            public bool ShowGrillOnSale
            {
                get
                {
                    return _showGrillOnSale;
                }
                set
                {
                    _showGrillOnSale = value;
                    RaisePropertyChanged("ShowGrillOnSale");
                }
            }
            public bool HideCustomizeOnSale { get; set; }

			/// <summary>
			/// Collects the products of this product's Choices and of its compositions' Choices,
			/// then each of those products' own descendants. Direct children come first and deeper
			/// levels follow. The sequence is lazy and rebuilt on every enumeration. A composition
			/// with null Choices would throw, although the XML constructor always sets them.
			/// </summary>
			public IEnumerable<Product> GetAllChildProducts()
			{
                IEnumerable<Product> childProducts = Enumerable.Empty<Product>();

                if(Choices != null)
                    childProducts = childProducts.Concat(Choices.SelectMany(c => c.Products));

                if (Compositions != null)
                    childProducts = childProducts.Concat(Compositions.SelectMany(c => c.Choices).SelectMany(c => c.Products));

				// Need to recursively find all child products.
				return childProducts.Concat(childProducts.SelectMany(p => p.GetAllChildProducts()));
			}

			/// <summary>
			/// Returns a new product built from the first upsell entry of the given size, or null
			/// when there is none. UpsellSizes must be non-null.
			/// </summary>
			public static Product UpgradeProductChoice(Product product, int size)
			{
				var upsell = product.UpsellSizes.FirstOrDefault(u => u.Size == size);

				if(upsell == null)
					return null;

				return FromPromotionUpsell(upsell);
			}

			/// <summary>
			/// Finds the product in the larger meal whose code matches this product's upsell for
			/// that meal's size. It copies the grill, sequence and allergen state onto that
			/// existing instance and returns it. The larger meal's own product is changed, and its
			/// GrillCustomized becomes the same collection object as the source product's. It
			/// returns null when there is no upsell entry or no matching child.
			/// </summary>
			public static Product UpgradeProductChoice(Product product, Product largerValueMeal)
			{
				if (largerValueMeal.Choices == null || !largerValueMeal.Choices.Any()) 
					throw new ArgumentException("Larger value meal must have choices to upsell product.");
				
				var upsell = product.UpsellSizes.FirstOrDefault(us => us.Size == largerValueMeal.Size);

				if (upsell == null) return null;

				var largerProductChoice = largerValueMeal.GetAllChildProducts().FirstOrDefault(p => p.Code == upsell.Code);

				if(largerProductChoice == null) return null;

				largerProductChoice.GrillOperations = product.GrillOperations;
				largerProductChoice.GrillCustomized = product.GrillCustomized;
				largerProductChoice.SellSequence = product.SellSequence;
				largerProductChoice.HasAllergenItems = product.HasAllergenItems;
				largerProductChoice.HasSignaledAllergenItems = product.HasSignaledAllergenItems;
				return largerProductChoice;
			}

            public bool IsTimeRestricted
            {
                get { return _isTimeRestricted; }
                set
                {
                    _isTimeRestricted = value;
                    RaisePropertyChanged("IsTimeRestricted");
                }
            }

            public string TimeRestrictionsPeriod
            {
                get { return _timeRestrictionPeriod; }
                set
                {
                    _timeRestrictionPeriod = value;
                    RaisePropertyChanged("TimeRestrictionsPeriod");
                }
            }

            public bool IsGrillable
            {
                get { return _isGrillable; }
                set
                {
                    _isGrillable = value;
                    RaisePropertyChanged("IsGrillable");
                }
            }

            public bool IsMonopoly
            {
                get { return _isMonopoly; }
                set
                {
                    _isMonopoly = value;
                    RaisePropertyChanged("IsMonopoly");
                }
            }

            /// <summary>
            /// Shallow copy. The clone shares every collection (Choices, Compositions, grills,
            /// PreSelected) and the PropertyChanged subscribers with the original.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }

            public ObservableCollection<MealSelectionResult> PreSelected
            {
                get
                {
                    return _preselected;
                }
                set
                {
                    _preselected = value;
                    RaisePropertyChanged("PreSelected");
                }
            }

            public bool ChoiceChanged
            {
                get
                {
                    return _choiceChanged;
                }
                set
                {
                    _choiceChanged = value;
                    RaisePropertyChanged("ChoiceChanged");
                }
            }

			public bool IsCCM
			{
				get { return _isCCM;}
				set
				{
					_isCCM = value;
					RaisePropertyChanged("IsCCM");
				}
			}

			public string SellSequence
			{
				get { return _sellSequence; }
				set
				{
					_sellSequence = value;
					RaisePropertyChanged("SellSequence");
				}
			}

			public string SolvedChoiceCode
			{
				get { return _solvedChoiceCode; }
				set
				{
					_solvedChoiceCode = value;
					RaisePropertyChanged("SolvedChoiceCode");
				}
			}

			public string ParentCode
			{
				get { return _parentCode; }
				set
				{
					_parentCode = value;
					RaisePropertyChanged("ParentCode");
				}
			}

			public decimal LiftPriceFlexibleChoice
			{
				get { return _liftPriceFlexibileChoice; }
				set
				{
					_liftPriceFlexibileChoice = value;
					RaisePropertyChanged("LiftPriceFlexibleChoice");
				}
			}

			public bool ShowCCMPrice
			{
				get { return _showCCMPrice; }
				set
				{
					_showCCMPrice = value;
					RaisePropertyChanged("ShowCCMPrice");
				}
			}
            public bool IsLiftPriceUpdatedInRealTime { get; set; }

			public decimal ExtraPrice
			{
				get { return _extraPrice; }
				set
				{
					_extraPrice = value;
					RaisePropertyChanged("ExtraPrice");
				}
			}
            
			/// <summary>
			/// Public field set only when the hasAutoChoice attribute exists. It raises no
			/// notification.
			/// </summary>
			public bool HasAutoChoice;
			
			private string _code;
			private string _name;
			private string _defaultLanguageName;
			private string _sizeName;
			private decimal _price;
		    private string  _pricePerUnit;
			private decimal? _liftPrice;
			private string _image;
			private int _quantity;
			private int _size;
			private bool _deliveryLater;
			private bool _isSelected;
			bool _isFree;
			private Complement _complement;
			bool _isNonChoice;
			bool _showPrice;
			string _disclaimerText;
			string _disclaimerImage;
			bool _isMultiChoice;
			bool _isSubChoice;
			bool _isFlavor;
		    bool _isPromoFlavor;
            bool _isExcludedInNutritionalAccount;
			bool _isSoldOut;
            bool _showNutrition;
            string _energy;
            string _energyBase;
            string _energyConfigured;
            string _energySuffix;
            string _energyMask;
            string _energyUnformated;
            string _productSaleType;
            bool _blockProductWithDifferentSaleType;
			bool _hasAllergensItems;
			bool _hasSignaledAllergenItems;
			private bool _showPrevious;
			ObservableCollection<Choice> _choices;
            ObservableCollection<Composition> _compositions;
			ObservableCollection<Product> _products;
			ObservableCollection<UpsellSize> _upsellSizes;
            ObservableCollection<Grill> _grillCustomized;
            private string _grillOperations;
            ObservableCollection<Grill> _cartGrillCustomized;
            private string _cartAppliedGrill;

            private bool _showGrillOnSale;

            private bool _isTimeRestricted;
            private string _timeRestrictionPeriod;
            private bool _isGrillable;
            private bool _isMonopoly;
            private ObservableCollection<MealSelectionResult> _preselected;
            private bool _choiceChanged;
			private bool _isCCM;
			private string _sellSequence;
			private string _solvedChoiceCode;
			private string _parentCode;
			private decimal _liftPriceFlexibileChoice;
			private bool _showCCMPrice;
			private decimal _extraPrice;
		}

        /// <summary>
        /// A size that a product can be upgraded to. It holds plain auto-properties with no change
        /// notification. Size comes from the "entry" attribute.
        /// </summary>
        public class UpsellSize
        {
            public UpsellSize(XElement upsellSize)
            {
                var entryAttr = upsellSize.Attribute("entry");
                var codeAttr = upsellSize.Attribute("code");
                var nameAttr = upsellSize.Attribute("name");
                var priceAttr = upsellSize.Attribute("price");
                var imageAttr = upsellSize.Attribute("image");
                var showNutrition = upsellSize.Attribute("showNutrition");

                Size = XmlHelper.ParseValue(entryAttr, int.TryParse);
                // code is required, and a missing attribute throws NullReferenceException. Price
                // stays 0 when absent. Quantity is never set by this constructor.
                Code = codeAttr.Value;
                if (nameAttr != null)
                {
                    Name = FormatHelper.TranslateSymbols(nameAttr.Value);
                }
                if (priceAttr != null)
                {
                    Price = FormatHelper.ParseCurrency(priceAttr);
                }

                if (imageAttr != null)
                {
                    Image = imageAttr.Value;
                }

                if (showNutrition != null)
                {
                    ShowNutrition = XmlHelper.ParseValue(showNutrition, bool.TryParse);
                }
            }

            public int Size { get; set; }
			public string Code { get; set; }
			public string Name { get; set; }
			public decimal Price { get; set; }
			public string Image { get; set; }
			public bool ShowNutrition { get; set; }
			public int Quantity { get; set; }
		}

        /// <summary>
        /// One fixed component of a product that can carry its own choices, grills and allergen
        /// flags. It is grillable through IGrillable. The parameterless constructor is private, so
        /// outside code builds compositions only from XML.
        /// </summary>
        public class Composition : INotifyPropertyChanged, ICloneable, IGrillable
		{
			#region Constructors
			private Composition() {}

		    /// <summary>
		    /// index is the position among sibling Composition elements, supplied by
		    /// Product.FromValueMeal. code is required. Price is passed to ParseCurrency even when
		    /// the price attribute is absent.
		    /// </summary>
		    public Composition(XElement composition, int index)
			{
				var codeAttr = composition.Attribute("code");
				var nameAttr = composition.Attribute("name");
				var priceAttr = composition.Attribute("price");
                var extraPriceAttr = composition.Attribute("extraPrice");
				var imageAttr = composition.Attribute("image");
				var disclaimerImageAttr = composition.Attribute("legalDisclaimerImage");
				var disclaimerTextAttr = composition.Attribute("legalDisclaimerText");
                var qtyCartItem = composition.Attribute("qtyCartItem");

				Code = codeAttr.Value;
                if (nameAttr != null)
                {
                    Name = FormatHelper.TranslateSymbols(nameAttr.Value);
                }
                if (imageAttr != null)
                {
                    Image = imageAttr.Value;
                }
				Price = FormatHelper.ParseCurrency(priceAttr);
                ExtraPrice = extraPriceAttr != null ? FormatHelper.ParseCurrency(extraPriceAttr) : 0;

				// Choices is always non-null after this constructor, which GetAllChildProducts
				// depends on.
				Choices = composition.Elements("Choice")
									.Select(Choice.FromValueMeal)
									.ToObservable();

				Index = index;

				GrillCustomized = new ObservableCollection<Grill>();

                if (composition.Attribute("isGrillable") != null)
                {
                    IsGrillable = XmlHelper.ParseValue(composition.Attribute("isGrillable"), bool.TryParse);
                }

                // These flags use bool.TryParse directly. Unreadable text gives false, and an
                // absent attribute leaves the field default of false.
                var hasAllergenItemsAttr = composition.Attribute("hasAllergens");
                if (hasAllergenItemsAttr != null)
                {
                    bool allergens;
                    HasAllergenItems = (bool.TryParse(hasAllergenItemsAttr.Value, out allergens)) ? allergens : false;
                }

                var showNutrition = composition.Attribute("showNutrition");
                if (showNutrition != null)
                {
                    bool show;
                    ShowNutrition = (bool.TryParse(showNutrition.Value, out show)) ? show : false;
                }

                var hasSignaledAllergenItems = composition.Attribute("hasSignaledAllergens");
                if (hasSignaledAllergenItems != null)
                {
                    bool allergens;
                    // In this class, _HasSignaledAllergenItems and HasSignaledAllergenItems are
                    // backed by two separate fields. The constructor fills only the
                    // underscore-named one, which also seeds HasSignaledAllergenItemsComposition.
                    _HasSignaledAllergenItems = (bool.TryParse(hasSignaledAllergenItems.Value, out allergens)) ? allergens : false;
                }

                var showGrillOnSaleAttr = composition.Attribute("showGrillOnSale");
                if (showGrillOnSaleAttr != null)
                {
                    bool show;
                    ShowGrillOnSale = (bool.TryParse(showGrillOnSaleAttr.Value, out show)) ? show : false;
                }
                // Derived once. Later changes to ShowGrillOnSale do not update it.
                HideCustomizeOnSale = !ShowGrillOnSale;

                HasSignaledAllergenItemsComposition = new ObservableCollection<bool> { _HasSignaledAllergenItems };

				if(disclaimerImageAttr != null)
				{
					DisclaimerImage = disclaimerImageAttr.Value;
				}

				if(disclaimerTextAttr != null)
				{
					DisclaimerText = disclaimerTextAttr.Value;
				}

			    // qtyCartItem is optional, but when present it must be an integer, or int.Parse
			    // throws FormatException.
			    if (qtyCartItem != null)
			    {
			        Quantity = int.Parse(qtyCartItem.Value);
			    }
			}
			#endregion

			#region Properties
            public int Index
            {
                get
                {
                    return _index;
                }
                set
                {
                    _index = value;
                    RaisePropertyChanged("Index");
                }
            }
			public string Code
			{
				get { return _code; }
				set
				{
					_code = value;
					RaisePropertyChanged("Code");
				}
			}

            public string SellSequence
            {
                get { return _sellSequence; }
                set
                {
                    _sellSequence = value;
                    RaisePropertyChanged("SellSequence");
                }
            }

			public string Name
			{
				get { return _name; }
				set
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}

			public decimal Price
			{
				get { return _price; }
				set
				{
					_price = value;
					RaisePropertyChanged("Price");
				}
			}

			public string Image
			{
				get { return _image; }
				set
				{
					_image = value;
					RaisePropertyChanged("Image");
				}
			}

			public string DisclaimerImage
			{
				get { return _disclaimerImage; }
				set
				{
					_disclaimerImage = value;
					RaisePropertyChanged("DisclaimerImage");
				}
			}

			public string DisclaimerText
			{
				get { return _disclaimerText; }
				set
				{
					_disclaimerText = value;
					RaisePropertyChanged("DisclaimerText");
				}
			}

            public bool HasAllergenItems
            {
                get { return _hasAllergenItems; }
                set
                {
                    _hasAllergenItems = value;
                    RaisePropertyChanged("HasAllergenItems");
                }
            }
            
            public bool _HasSignaledAllergenItems
            {
                get { return _hassignaledAllergenItems; }
                set
                {
                    _hassignaledAllergenItems = value;
                    RaisePropertyChanged("_HasSignaledAllergenItems");
                }
            }

            public bool HasSignaledAllergenItems
            {
                get { return _hasSignaledAllergenItems; }
                set
                {
                    _hasSignaledAllergenItems = value;
                    RaisePropertyChanged("HasSignaledAllergenItems");
                }
            }

		    /// <summary>
		    /// Filled on first read from the translated text and cached in the field afterwards.
		    /// The setter ignores the assigned value and only raises the notification.
		    /// </summary>
		    public string AllergenText
		    {
                get
                {
                    if (string.IsNullOrEmpty(_allergenText))
                    {
                        _allergenText = string.Format(FormatHelper.Translate_I18N(I18NKeys.CSO_MSG_THIS_CONTAINS));
                    }
                    return _allergenText;
                }

                set { RaisePropertyChanged("AllergenText"); }
            }

            public bool ShowNutrition
            {
                get { return _showNutrition; }
                set
                {
                    _showNutrition = value;
                    RaisePropertyChanged("ShowNutrition");
                }
            }

			public ObservableCollection<Choice> Choices
			{
				get { return _choices; }
				set
				{
					_choices = value;
					RaisePropertyChanged("Choices");
				}
			}

            public bool IsGrillable
            {
                get { return _isGrillable; }
                set
                {
                    _isGrillable = value;
                    RaisePropertyChanged("IsGrillable");
                }
            }

            public ObservableCollection<Grill> GrillCustomized
            {
                get { return _grillCustomized; }
                set
                {
                    _grillCustomized = value;
                    RaisePropertyChanged("GrillCustomized");
                }
            }

            public string GrillOperations
            {
                get { return _grillOperations; }
                set
                {
                    _grillOperations = value;
                    RaisePropertyChanged("GrillOperations");
                }
            }

            /// <summary>
            /// Like Product.ApplyGrill, this replaces GrillCustomized with a new collection. Here
            /// the allergen state goes into a new one-element HasSignaledAllergenItemsComposition,
            /// and neither bool allergen property changes.
            /// </summary>
            public void ApplyGrill(IEnumerable<Grill> grillInformation, string grillOperations, bool hasSignaledAllergen)
            {
                GrillCustomized = new ObservableCollection<Grill>();
                GrillOperations = null;

                grillInformation.ForEach(GrillCustomized.Add);
                GrillOperations = grillOperations;
                HasSignaledAllergenItemsComposition = new ObservableCollection<bool> { hasSignaledAllergen };
            }

            public string AppliedGrill
            {
                get { return _appliedGrill; }
                set
                {
                    _appliedGrill = value;
                    RaisePropertyChanged("AppliedGrill");
                }
            }

            public bool ShowGrillOnSale
            {
                get
                {
                    return _showGrillOnSale;
                }
                set
                {
                    _showGrillOnSale = value;
                    RaisePropertyChanged("ShowGrillOnSale");
                }
            }
            public bool HideCustomizeOnSale { get; set; }

            public ObservableCollection<bool> HasSignaledAllergenItemsComposition
            {
                get { return _hasSignaledAllergenItemsComposition; }
                set
                {
                    _hasSignaledAllergenItemsComposition = value;
                    RaisePropertyChanged("HasSignaledAllergenItemsComposition");
                }
            }
		    
            /// <summary>
            /// Always true for a composition. The setter only raises the notification.
            /// </summary>
            public bool IsValueMeal { get { return true; } set { RaisePropertyChanged("IsValueMeal"); } }


            public int Quantity
            {
                get { return _quantity; }
                set
                {
                    _quantity = value;
                    RaisePropertyChanged("Quantity");
                }
            }

			private string _code;
            private string _sellSequence;
			private string _name;
			private decimal _price;
			private string _image;
			private string _disclaimerImage;
			private string _disclaimerText;
			private bool _hasAllergenItems;
			private bool _hassignaledAllergenItems;
            private bool _hasSignaledAllergenItems;
		    private string _allergenText;
            private bool _showNutrition;

            /// <summary>
            /// Starts as a one-element list holding false. The XML constructor replaces it with the
            /// parsed value.
            /// </summary>
            private ObservableCollection<bool> _hasSignaledAllergenItemsComposition = new ObservableCollection<bool> { false };
		
			private ObservableCollection<Choice> _choices;
            private bool _isGrillable;
            private ObservableCollection<Grill> _grillCustomized;
            private string _grillOperations;
            private string _appliedGrill;

            private bool _showGrillOnSale;
            private int _quantity;
            private int _index = 0;
			#endregion

            public event PropertyChangedEventHandler PropertyChanged;

            public void RaisePropertyChanged(string propertyName)
            {
                // take a copy to prevent thread issues
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Shallow copy. The clone shares Choices, GrillCustomized and the allergen collection
            /// with the original.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }

			public decimal ExtraPrice
			{
				get { return _extraPrice; }
				set
				{
					_extraPrice = value;
					RaisePropertyChanged("ExtraPrice");
				}
			}

			private decimal _extraPrice;
		}

		/// <summary>
		/// The list of size options for a meal, parsed from a Sizes element. It can also replay a
		/// preselected order onto the parsed products.
		/// </summary>
		public class Sizes
		{
			public event PropertyChangedEventHandler PropertyChanged;

		    public void RaisePropertyChanged(string propertyName)
            {
                // take a copy to prevent thread issues
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

			public Sizes() {}

		    /// <summary>
		    /// Products are parsed in document order through Product.FromValueMeal, so the static
		    /// sale-type base is affected by that order. When ProductSelected has child elements,
		    /// its first Product child becomes a MealSelectionResult. Its sub-selections are
		    /// attached to the size option with the same code, and then its grills are replayed
		    /// according to the type attribute.
		    /// </summary>
		    public Sizes(XElement sizes)
            {
                var nameAttr = sizes.Attribute("name");
                var title = sizes.Attribute("title");


				if(nameAttr != null)
				{
					Name = FormatHelper.TranslateSymbols(nameAttr.Value);
				}
				if(title != null)
				{
					Title = FormatHelper.TranslateSymbols(title.Value);
				}

				Products = sizes.Elements("Product")
				   .Select(Product.FromValueMeal)
				   .ToObservable();

				var preselected = sizes.Element("ProductSelected");

			    // Without a ProductSelected element with children, the constructor stops after
			    // parsing the products.
			    if (preselected == null || !preselected.HasElements)
			        return;

                var selection = new MealSelectionResult(preselected.Element("Product"));
                var selected = Products.FirstOrDefault(e => e.Code == selection.ChoiceSelected.ToString());

                if (selected != null)
                {
                    selected.PreSelected = selection.SubChoiceSelection;
                }

                var type = preselected.Attribute("type");


                // No type attribute means PreSelected is attached but no grills are replayed.
                // Types other than MM and CC are also ignored.
                if (type == null)
                    return;


                if (type.Value.Equals("MM", StringComparison.InvariantCultureIgnoreCase))
                {
                    var element =preselected.Element("Product");
                    // MM replays the selection on every size option. Each one adds grills only
                    // when it has a composition with the selected code.
                    Products.ForEach(p =>
                    {
                        p.AddGrillMakeMeal(element);
                    });
                }
                
                else if (type.Value.Equals("CC", StringComparison.InvariantCultureIgnoreCase))
                {
                    var element = preselected.Element("Product");
                    // CC uses one set of filled compositions, shared across all size options and
                    // their recursive calls.
                    var usedCompositions = new HashSet<int>();
                    Products.ForEach(p =>
                    {
                        p.AddGrillChangeChoice(element, usedCompositions);
                    });
                }
                    
            }

			public string Name
			{
				get { return _name; }
				set
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}

			public string Title
			{
				get { return _title; }
				set
				{
					_title = value;
					RaisePropertyChanged("Title");
				}
			}

			public ObservableCollection<Product> Products
			{
				get { return _products; }
				set
				{
					_products = value;
					RaisePropertyChanged("Products");
				}
			}

			string _name;
			string _title;
			ObservableCollection<Product> _products;
		}

        /// <summary>
        /// A snapshot of one chosen product and its nested selections: code, quantity, sell
        /// sequences and a copy of its grills. It is built from a Product, an order item or XML.
        /// </summary>
        public class MealSelectionResult
        {
            public string ChoiceSelected;
            public string SolvedChoice;
            public int Quantity;
            public bool HasSignaledAllergenItems;
            public string AppliedGrill;
            public ObservableCollection<MealSelectionResult> SubChoiceSelection;
            public ObservableCollection<Grill> GrillList;

            public ObservableCollection<string> SellSequence { get; set; }
            /// <summary>
            /// Copies the product's CartGrillCustomized into new Grill objects, so later changes to
            /// the product's grills do not reach this result. SubChoiceSelection starts empty and
            /// AppliedGrill stays null.
            /// </summary>
            public MealSelectionResult(Product product)
            {
                this.HasSignaledAllergenItems = product.HasSignaledAllergenItems;
                this.ChoiceSelected = product.Code;
                this.Quantity = product.Quantity;
                this.SolvedChoice = product.SolvedChoiceCode;
                this.SellSequence = new ObservableCollection<string> { product.SellSequence };
                this.GrillList = new ObservableCollection<Grill>();

                foreach (var grill in product.CartGrillCustomized) 
                {
                    Grill grillElement = new Grill
                    {
                        GrillName = grill.GrillName,
                        Code = grill.Code,
                        Quantity = grill.Quantity,
                        DefaultQuantity = grill.DefaultQuantity,
                        Modifiers = grill.Modifiers,
                        UnitPrice = grill.UnitPrice,
                        TotalPrice = grill.TotalPrice,
                        BPTotalPrice = grill.BPTotalPrice,
                        ParentQty = grill.ParentQty
                    };

                    this.GrillList.Add(grillElement);
                  
                }

                this.SubChoiceSelection = new ObservableCollection<MealSelectionResult>();
            }

            /// <summary>
            /// Same as the Product constructor, but grills come from the order item. Each grill
            /// code is turned into a string, and ParentQty is taken from the order item's quantity.
            /// </summary>
            public MealSelectionResult(OrderItemProduct orderItem)
            {
                this.HasSignaledAllergenItems = orderItem.HasSignaledAllergenItems;
                this.ChoiceSelected = orderItem.Code;
                this.Quantity = orderItem.Quantity;
                this.SolvedChoice = orderItem.SolvedChoiceCode;
                this.SellSequence = new ObservableCollection<string> { orderItem.SellSequence };
                this.GrillList = new ObservableCollection<Grill>();

                foreach (var grill in orderItem.Grills)
                {
                    Grill grillElement = new Grill
                    {
                        GrillName = grill.Text,
                        Code = grill.Code.ToString(),
                        Quantity = grill.Quantity,
                        DefaultQuantity = grill.DefaultQuantity,
                        Modifiers = grill.Modifier,
                        UnitPrice = grill.UnitPrice,
                        TotalPrice = grill.TotalPrice,
                        BPTotalPrice = grill.BPTotalPrice,
                        ParentQty = orderItem.Quantity
                    };

                    this.GrillList.Add(grillElement);

                }

                this.SubChoiceSelection = new ObservableCollection<MealSelectionResult>();
            }

            /// <summary>
            /// Parses a selected product element recursively. Its Product children become
            /// SubChoiceSelection entries and its Grill children become GrillList. code is
            /// required. qty defaults to 1, appliedGrills to an empty string and solvedChoice to
            /// null.
            /// </summary>
            public MealSelectionResult(XElement e)
            {
                this.ChoiceSelected = e.Attribute("code").Value;
                this.Quantity = ((e.Attribute("qty") != null) ? XmlHelper.ParseValue(e.Attribute("qty"), int.TryParse) : 1);
                this.AppliedGrill = ((e.Attribute("appliedGrills") != null) ? e.Attribute("appliedGrills").Value : "");
                this.SolvedChoice = ((e.Attribute("solvedChoice") != null) ? e.Attribute("solvedChoice").Value : null);
                this.SubChoiceSelection = e.Elements("Product").Select(e1 => new MealSelectionResult(e1)).ToObservable();

                // sellSequence is split on '|' and empty parts are removed. For example, "3|4||5"
                // gives ["3","4","5"]. Without the attribute, the five-element array of nulls is
                // filtered down to an empty collection.
                var strSellSequenceAttribute = e.Attribute("sellSequence") == null ? 
                    new string[5] : e.Attribute("sellSequence").Value.Split('|');
                this.SellSequence = strSellSequenceAttribute.Where(item => !string.IsNullOrEmpty(item)).ToObservable();

                ObservableCollection<Grill> grills = Grill.FromValueMeal(e);
                this.GrillList = grills;
            }
        }

        /// <summary>
        /// Members that the grill handling needs from either a Product or a Composition, so the
        /// same code can apply grills to both.
        /// </summary>
        public interface IGrillable
        {
            string Code { get; }
            string SellSequence { get; }
            void ApplyGrill(IEnumerable<Grill> grillInformation, string grillOperations, bool hasSignaledAllergen);
            ObservableCollection<Grill> GrillCustomized { get; set; }
            string AppliedGrill { get; set; }
            string GrillOperations { get; set; }
            bool IsValueMeal { get; set; }
            bool _HasSignaledAllergenItems { get; set; }
            int Quantity { get; set; }
        }

	}
}
