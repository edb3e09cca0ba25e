/*
 * Builds one node of an order's product tree from XML and supports the edits made to it
 * afterwards. The XML constructor reads prices with a '.' decimal separator and recursively builds
 * child products that share the same parent OrderItem. It also builds grill entries, then folds
 * grill discounts into the discount amount before looking the product up in the ProductDb held in
 * the global session. ReduceQuantityBy and ReduceQuantityTo scale quantity and total price down
 * the whole tree for partial returns, Clone copies the tree, and ToString renders it compactly.
 * The parameterFields class turns customFields parameter elements into name/value pairs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using SYROTO.NewPOS.Common;
using SYROTO.Common.Logging;
using SYROTO.Common;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Configuration.Entities;

namespace SYROTO.NewPOS.Entities
{
    /// <summary>
    /// Mutable record of one ordered product; all state is held in public properties set by the XML
    /// constructor, by Clone or by callers.
    /// </summary>
    public sealed class OrderItemProduct : ICloneable
    {
        /// <summary>
        /// Parameterless constructor so we can support cloning.
        /// </summary>
        public OrderItemProduct()
        {
        }

        /// <summary>
        /// Reads every value from the product element; absent numeric attributes become zero and
        /// absent text attributes become empty strings or null. Order matters here: child products
        /// and grills must exist before the discount sum reads them.
        /// </summary>
        public OrderItemProduct(XElement product, OrderItem parent)
        {
            /* Numbers in XML are expressed in standard US globalization format:
             * (1234.56)
             */
            NumberFormatInfo numberProvider = new NumberFormatInfo();
            numberProvider.NumberDecimalSeparator = ".";
            
            this.Code = (product.Attribute(Attributes.Code) != null) ? product.Attribute(Attributes.Code).Value : string.Empty;
            this.Name = (product.Attribute(Attributes.Name) != null) ? product.Attribute(Attributes.Name).Value : string.Empty;

            // Name cannot be null at this point because of the empty-string fallback above, so
            // TranslateSymbols always runs.
            if (this.Name != null)
            {                
                this.Name = FormatHelper.TranslateSymbols(this.Name);
            }

            if (product.Attribute("cartImage") != null)
                this.CartImage = product.Attribute("cartImage").Value;

            this.Parent = parent;                        
            // Quantity is parsed with int.Parse, so non-numeric text throws and aborts the whole
            // construction.
            this.Quantity = (product.Attribute(Attributes.Quantity) != null) ? int.Parse(product.Attribute(Attributes.Quantity).Value): 0;
            this.UnitPrice = (product.Attribute(Attributes.UnitPrice) != null) ? decimal.Parse(product.Attribute(Attributes.UnitPrice).Value, numberProvider) : new decimal();
            this.UnitTax = (product.Attribute(Attributes.UnitTax) != null) ? decimal.Parse(product.Attribute(Attributes.UnitTax).Value, numberProvider) : new decimal();
            this.TotalPrice = (product.Attribute(Attributes.TotalPrice) != null) ? decimal.Parse(product.Attribute(Attributes.TotalPrice).Value, numberProvider) : new decimal();
            this.TotalTax = (product.Attribute(Attributes.TotalTax) != null) ? decimal.Parse(product.Attribute(Attributes.TotalTax).Value, numberProvider) : new decimal();
            // Defaults to empty so that a product without a customInfo parameter still has a
            // non-null value.
            this.CustomerInitials = "";

            //Check the custom fields for a Customer initial Name and set the Property for use.
            if (product.Element(Elements.CustomFields) != null)
            {
                // FromEvent yields null for parameter elements without a name attribute, hence the
                // null check in the search below; only the first customInfo parameter is used.
                this.customFields = product.Element(Elements.CustomFields).Elements(Elements.Parameter).Select(parameterFields.FromEvent).ToObservable();
                parameterFields customerInfo = this.customFields.Where(cF => cF != null && cF.parameterName == "customInfo").FirstOrDefault();

                if (customerInfo != null)
                    this.CustomerInitials = customerInfo.parameterValue;
            }

            this.Energy = product.Attribute(Attributes.Energy) != null ? product.Attribute(Attributes.Energy).Value : string.Empty;
            this.PreviousEnergy = product.Attribute(Attributes.PreviousEnergy) != null ? product.Attribute(Attributes.PreviousEnergy).Value : string.Empty;
            // Boolean flags here compare against the exact text "true", so "True" or "1" read as
            // false.
            this.IsLANRAREL = (product.Attribute(Attributes.IsLANRAREL) != null && product.Attribute(Attributes.IsLANRAREL).Value.Equals("true") ? true : false);
            // Children get the same parent OrderItem as this product, not this product itself, and
            // they are built recursively before the discount sum below needs their grills.
            this.Products = product.Elements(Elements.Product).Select(subProduct => new OrderItemProduct(subProduct, parent)).ToObservable();
            this.Grills = product.Elements(Elements.Grill).Select(grill => new OrderProductGrill(grill)).ToObservable();

            if (product.Attribute(Attributes.DiscountAmount) != null)
                this.DiscountAmount =  decimal.Parse(product.Attribute(Attributes.DiscountAmount).Value, numberProvider);
            else
                this.DiscountAmount = new decimal();

            // Sums grill discounts one level down (the direct children's grills) plus this
            // product's own grills; deeper descendants and the children's own DiscountAmount are
            // not included.
            decimal ccmDiscountAmount = this.Products.Sum(productItem => productItem.Grills.Where(grill => grill.DiscountAmount.HasValue).Sum(grill => grill.DiscountAmount.Value));
            ccmDiscountAmount += this.Grills.Where(grill => grill.DiscountAmount.HasValue).Sum(grill => grill.DiscountAmount.Value);

            // The grill sum is added only when a discount description is present. Example:
            // discountAmount 1.00, a child grill discount of 0.50 and an own grill discount of
            // 0.25 give 1.75 with a description and 1.00 without one.
            if (product.Attribute(Attributes.DiscountDescription) != null)
            {
                this.DiscountDescription = product.Attribute(Attributes.DiscountDescription).Value;
                DiscountAmount += ccmDiscountAmount;
            }
            else
                this.DiscountDescription = String.Empty;

            this.IsSingleAutoChoice = false;
            if (product.Attribute(Attributes.SolvedChoice) != null)
            {
                this.SolvedChoiceCode = product.Attribute(Attributes.SolvedChoice).Value;
                // The auto-choice flag is read only when a solved choice is present, so it stays
                // false otherwise.
                this.IsSingleAutoChoice = product.Attribute(Attributes.IsSingleAutoChoice) != null && product.Attribute(Attributes.IsSingleAutoChoice).Value.Equals("true");
            }

            this.HasAllergenItems = (product.Attribute(Attributes.HasAllergens) != null && product.Attribute(Attributes.HasAllergens).Value.Equals("true") ? true : false);
            this.HasSignaledAllergenItems = (product.Attribute(Attributes.HasSignaledAllergens) != null && product.Attribute(Attributes.HasSignaledAllergens).Value.Equals("true") ? true : false);
            this.GrillOperations = (product.Attribute(Attributes.GrillOperations) != null ? product.Attribute(Attributes.GrillOperations).Value : string.Empty);

            this.FlexibleChoice = (product.Attribute(Attributes.FlexibleChoice) != null && product.Attribute(Attributes.FlexibleChoice).Value.Equals("true") ? true : false);

            // Without a ProductDb in the session, Product stays null, and callers must allow for
            // that.
            ProductDb productDataBase = Global.Session.Get("ProductDb") as ProductDb;

            if (productDataBase != null)
                this.Product = productDataBase[this.Code];

            decimal customSavings = 0m;
            // TryParse leaves zero in customSavings when the text cannot be parsed, so bad input
            // gives no savings instead of throwing.
            decimal.TryParse(product.Attribute(Attributes.CCMSavings) != null ? product.Attribute(Attributes.CCMSavings).Value : "0.0", NumberStyles.Any, numberProvider, out customSavings);
            this.CustomSavings = customSavings;
            this.SellSequence = product.Attribute(Attributes.SellSequence) != null ? product.Attribute(Attributes.SellSequence).Value : string.Empty;

            // A missing minQty or maxQty gives 0, while malformed text throws.
            MinQuantity = product.Attribute(Attributes.MinQuantity) != null ? Int32.Parse(product.Attribute(Attributes.MinQuantity).Value) : 0;
            MaxQuantity = product.Attribute(Attributes.MaxQuantity) != null ? Int32.Parse(product.Attribute(Attributes.MaxQuantity).Value) : 0;

            // Deposit code and description stay null when absent, unlike the empty strings used
            // above; DespositDescriptionLocalized reads both.
            this.DepositCode = product.Attribute(Attributes.DepositCode) != null ? product.Attribute(Attributes.DepositCode).Value : null;
            this.DepositValue = product.Attribute(Attributes.DepositValue) != null ? decimal.Parse(product.Attribute(Attributes.DepositValue).Value, numberProvider) : new decimal();
            this.DepositDescription = product.Attribute(Attributes.DepositDescription) != null ? product.Attribute(Attributes.DepositDescription).Value : null;
        }

        /// <summary>
        /// Reduces the quantity of this product.
        /// This is useful when items are refunded to reduce the quantity to be the emitted.
        /// </summary>
        /// <param name="numerator">The numerator part of what is to be returned.</param>
        /// <param name="denominator">The denominator part of what is to be returned.</param>
        /// <example>
        /// If only 3 consecutive items out of 5 need to be returned, calling ReduceQuantityBy(3, 5) would 
        /// much on this object reducing it by 3 units over 5.
        /// </example>
        public void ReduceQuantityBy(int numerator, int denominator)
        {
            // The quantity must be a multiple of the denominator. Example: Quantity 10 and
            // TotalPrice 20.00 with (3, 5) remove (10/5)*3 = 6 units and (20.00/5)*3 = 12.00,
            // leaving 4 and 8.00.
            if (this.Quantity % denominator != 0)
                throw new ArgumentException("Quantity does not divide evenly.");

            this.Quantity -= ((this.Quantity / denominator) * numerator);
            this.TotalPrice -= ((this.TotalPrice / denominator) * numerator);

            // Children are reduced after this product, so a child whose quantity does not divide
            // evenly throws after this product has already changed.
            foreach (var product in this.Products)
                product.ReduceQuantityBy(numerator, denominator);
            
        }

        /// <summary>
        /// Sets quantity and total price to the numerator share instead of removing it: Quantity 10
        /// and TotalPrice 20.00 with (3, 5) become 6 and 12.00. Every child is then reduced the
        /// same way.
        /// </summary>
        public void ReduceQuantityTo(int numerator, int denominator)
        {
            if (this.Quantity % denominator != 0)
                throw new ArgumentException("Quantity does not divide evenly.");

            this.Quantity =(this.Quantity / denominator) * numerator;
            this.TotalPrice =(this.TotalPrice / denominator) * numerator;

            foreach (var product in this.Products)
                product.ReduceQuantityTo(numerator, denominator);
        }

        public OrderItem Parent { get; set; }
        public Product Product { get; set; }

        public string Code { get; set; }
        public string Name { get; set; }
        public string CartImage { get; set; }
        public int DisplayOrder { get; internal set; }

        public int Quantity { get; set; }

        public decimal UnitPrice { get; set; }
        public decimal UnitTax { get; set; }

        public decimal TotalPrice { get; set; } 
        public decimal DiscountAmount { get; set; }
        public string DiscountDescription { get; set; }
        public bool HasAllergenItems { get; set; }
        public bool HasSignaledAllergenItems { get; set; }

        public decimal TotalTax { get; set; }

        public ObservableCollection<OrderProductGrill> Grills { get; set; }
        public ObservableCollection<OrderItemProduct> Products { get; set; }

        public bool IsDuplicate { get; set; }
        public int DuplicateIndex { get; set; }

        public string Energy { get; set; }
        public bool IsLANRAREL { get; set; }
        public ObservableCollection<parameterFields> customFields { get; set; }

        public string CustomerInitials { get; set; }
        public string SolvedChoiceCode { get; set; }
        public bool IsSingleAutoChoice { get; set; }
        public string GrillOperations { get; set; }
        public bool FlexibleChoice { get; set; }
        public decimal CustomSavings { get; set; }
        public string SellSequence { get; set; }

        /// <summary>
        /// Indicates if this product is hidden because its flexible choice has not been resolved
        /// </summary>
        public bool HideItem { get { return this.FlexibleChoice && string.IsNullOrEmpty(this.SolvedChoiceCode); } }

        public int MinQuantity { get; set; }
        public int MaxQuantity { get; set; }
        public string PreviousEnergy { get; set; }

        public string DepositCode { get; set; }
        public decimal DepositValue { get; set; }
        public string DepositDescription { get; set; }

        /// <summary>
        /// Looks up a translation under a key built from DepositCode; for example, code 12 gives
        /// CSO_LBL_BOTTLE_DEPOSIT_CODE_12. When the lookup returns the key itself, the raw
        /// DepositDescription is returned instead.
        /// </summary>
        public string DespositDescriptionLocalized
        {
            get
            {
                string key = "CSO_LBL_BOTTLE_DEPOSIT_CODE_" + this.DepositCode;
                string val = FormatHelper.Translate_I18N(key);
                return (val != key) ? val : this.DepositDescription; 
            } 
        }

        /// <summary>
        /// Clone method to support cloning
        /// </summary>
        public object Clone()
        {
            // Uses the parameterless constructor, so only the properties assigned here carry over.
            // Others, such as Parent, CartImage, customFields, SolvedChoiceCode, FlexibleChoice,
            // CustomSavings, MinQuantity, MaxQuantity and the deposit values, keep their defaults
            // in the clone. A new property must be copied here to survive cloning.
            OrderItemProduct clonedProduct = new OrderItemProduct();

            clonedProduct.Code = this.Code;
            clonedProduct.Name = this.Name;
            clonedProduct.Quantity = this.Quantity;
            clonedProduct.TotalPrice = this.TotalPrice;
            clonedProduct.TotalTax = this.TotalTax;
            clonedProduct.UnitPrice = this.UnitPrice;
            clonedProduct.UnitTax = this.UnitTax;
            // Product is assigned as is rather than cloned.
            clonedProduct.Product = this.Product;
            clonedProduct.DiscountAmount = this.DiscountAmount;
            clonedProduct.DiscountDescription = this.DiscountDescription;
            clonedProduct.Energy = this.Energy;
            clonedProduct.IsLANRAREL = this.IsLANRAREL;
            clonedProduct.HasAllergenItems = this.HasAllergenItems;
            clonedProduct.HasSignaledAllergenItems = this.HasSignaledAllergenItems;
            clonedProduct.GrillOperations = this.GrillOperations;

            // Child products are cloned recursively into a new collection; a null collection stays
            // null in the clone.
            if (this.Products != null)
            {
                clonedProduct.Products = new ObservableCollection<OrderItemProduct>();
                foreach (OrderItemProduct product in this.Products)
                {
                    clonedProduct.Products.Add((OrderItemProduct)product.Clone());
                }
            }

            // Grills are copied through their own Clone into a new collection.
            if (this.Grills != null)
            {
                clonedProduct.Grills = new ObservableCollection<OrderProductGrill>();
                foreach (OrderProductGrill grill in this.Grills)
                {
                    clonedProduct.Grills.Add((OrderProductGrill)grill.Clone());
                }
            }

            //Copying the Customer Initials
            clonedProduct.CustomerInitials = this.CustomerInitials;
            clonedProduct.SellSequence = this.SellSequence;

            return clonedProduct;
        }

        public override string ToString()
        {
            // Produces the code and quantity, followed by the children in brackets separated by
            // '|', recursively: e.g. "100 qty=1[200 qty=1|300 qty=2]". A null code prints as
            // empty.
            string str = this.Code ?? "";
            str += " qty=" + this.Quantity;
            if (this.Products != null && this.Products.Any())
            {
                str += "[" + string.Join("|", this.Products.Select(e => e.ToString()).ToArray()) + "]";
            }

            return str;
        }

        /// <summary>
        /// Names of the XML attributes read from the product element.
        /// </summary>
        public struct Attributes
        {
            public const string Code = "code";
            public const string Name = "name";
            public const string CartImage = "cartImage";
            public const string Quantity = "qty";
            public const string UnitPrice = "unitPrice";
            public const string UnitTax = "unitTax";
            public const string TotalPrice = "totalPrice";
            public const string TotalTax = "totalTax";
            public const string ValueMeal = "value_meal";
            public const string Product = "product";
            public const string DiscountAmount = "discountAmount";
            public const string DiscountDescription = "discountDescription";
            public const string Energy = "energy";
            public const string IsLANRAREL = "isLANRAREL";
            public const string SolvedChoice = "solvedChoice";
            public const string IsSingleAutoChoice = "isSingleAutoChoice";
            public const string HasAllergens = "hasAllergens";
            public const string HasSignaledAllergens = "hasSignaledAllergens";
            public const string GrillOperations = "grillOperations";
            public const string FlexibleChoice = "flexibleChoice";
            public const string PreviousEnergy = "previousEnergy";
            public static string CCMSavings = "ccmSavings";
            public static string SellSequence = "sellSequence";
            public static string MinQuantity = "minQty";
            public static string MaxQuantity = "maxQty";
            public static string DepositCode = "depositCode";
            public static string DepositValue = "depositValue";
            public static string DepositDescription = "depositDescription";

        }

        /// <summary>
        /// Child element names: nested products, grills, and the custom field container with its
        /// parameters.
        /// </summary>
        public struct Elements
        {
            public const string Grill = "Grill";
            public const string Product = "Product";
            public const string CustomFields = "customFields";
            public const string Parameter = "parameter";
        }
    }

    /// <summary>
    /// Name/value pair taken from a parameter element inside customFields.
    /// </summary>
    public class parameterFields
    {
        public string parameterName { get; set; }
        public string parameterValue { get; set; }

        /// <summary>
        /// Returns null when the element has no name attribute, so callers must filter out nulls;
        /// the value attribute is read only once a name is present.
        /// </summary>
        public static parameterFields FromEvent(XElement parameterXElement)
        {
            XAttribute currentAttribute = parameterXElement.Attribute("name");

            if (currentAttribute != null)
            {
                return new parameterFields() { parameterName = parameterXElement.Attribute("name").Value, parameterValue = parameterXElement.Attribute("value").Value };
            }
            return null;
        }
    }
}
