/*
 * Describes one product for XmlSerializer: status, class, code, prices, sale-type availability,
 * component lists, sizes, images and smart routing, each in a nested type. Several members store
 * raw strings from the XML, and computed properties read them: LimitedTimeDiscount, CanShowPrice,
 * IsBYB and GetEscalatePercent each fall back to a fixed answer when a value is missing or cannot
 * be parsed. Clone copies the whole graph, with each nested type cloning itself.
 */
using System;
using System.Collections.Generic;
using SYROTO.NewPOS.Configuration.Core;
using System.Linq;
using System.Xml.Serialization;

using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Payment;
using SYROTO.NewPOS.Products;
using SYROTO.NewPOS.PLU.Networking;
using SYROTO.NewPOS.Order;
using SYROTO.NewPOS.PLU;
using SYROTO.NewPOS.Helpers;
using SYROTO.Common.Entities;
using SYROTO.NewPOS.Configuration.Config;
using SYROTO.NewPOS.BusinessClasses;
using SYROTO.NewPOS.Configuration.Config.Entities;
using SYROTO.NewPOS.Common.LangTrans;
using SYROTO.NewPOS.UserInterface;
namespace SYROTO.NewPOS.Configuration.Entities
{
    public class Product : ICloneable
    {
        [XmlAttribute("statusCode")]
        public ProductStatusCode StatusCode { get; set; }

        [XmlAttribute("productClass")]
        public ProductClass Class { get; set; }

        [XmlAttribute("productCategory")]
        public string Category { get; set; }

        [XmlAttribute("salable")]
        public bool Salable { get; set; }

        [XmlElement("ProductCode")]
        public string Code { get; set; }

        [XmlElement("IsMutuallyExclusive")]
        public bool IsMutuallyExclusive { get; set; }

        /// <summary>
        /// With no XmlElement attribute, the serializer writes this list as a CustomParameters
        /// wrapper holding one Parameter element per item.
        /// </summary>
        public List<Parameter> CustomParameters { get; set; }

        /// <summary>
        /// XmlElement on a list drops the wrapper, so each tag is its own Tags element, which holds
        /// a Tag child with the text.
        /// </summary>
        [XmlElement("Tags")]
        public List<Tag> Tags { get; set; }

        /// <summary>
        /// This holds the raw XML text; LimitedTimeDiscount below reads it as a boolean.
        /// </summary>
        [XmlElement("CSOHasLimitedTimeDiscount")]
        public string LimitedTimeDiscountString { get; set; }

        public bool LimitedTimeDiscount
        {
            get {
                bool hasLtd;

                // bool.TryParse ignores case, so "TRUE" gives true, while "1", "yes", empty or
                // null give false. The setter writes "True" or "False".
                if (bool.TryParse(LimitedTimeDiscountString, out hasLtd))
                {
                    return hasLtd;
                }
                
                return false;
            }
            
            set { LimitedTimeDiscountString = value.ToString(); }
        }

        [XmlElement("Barcode")]
        public string Barcode { get; set; }
        
        [XmlElement("Distribution")]
        public DistribuitionPoints Distribution { get; set; }

        /// <summary>
        /// The price is shown unless the first CSODisplayPrice parameter parses as false. A missing
        /// parameter list, a missing parameter, or a value that cannot be parsed all give true; the
        /// last case is also logged.
        /// </summary>
        public bool CanShowPrice {
            get {
                if( CustomParameters == null ) return true;
                Parameter p = CustomParameters.Where( cp => cp.Name == "CSODisplayPrice" ).FirstOrDefault();
                if( p == null ) return true;
                bool bCanShow = true;
                if( !bool.TryParse( p.Value, out bCanShow ) )
                {
                    LogHelper.Log.WarnFormat( "Cannot parse display price custom parameter on product with code '{0}'.", Code, LogEventID.EventID.ProductDisplayPriceParseError );
                    return true;
                }
                return bCanShow;
            }
        }
        /// <summary>
        /// True only for ProductClass.Product with CUSTOMIZED or PRE_BUILT as the smart-routing
        /// LanrarelProduct, or as the BYBType parameter together with a BYBDisplayOrder parameter.
        /// </summary>
        public bool IsBYB
        {
            get
            {
                // When this UI setting is "true" in any letter case, no product counts as BYB, and
                // the other checks are skipped.
                string enableLANRARELProductsAsRegularProducts = Global.GetConfigUserInterface("enableLANRARELProductsAsRegularProducts");
                if (enableLANRARELProductsAsRegularProducts.ToLower() == "true")
                {
                    return false;
                }

                if( Class != ProductClass.Product ) return false;
                string lanrarelProduct = LanrarelSmartRouting != null ? LanrarelSmartRouting.LanrarelProduct : string.Empty;

                if( !string.IsNullOrWhiteSpace( lanrarelProduct ) )
                {
                    // ToUpper makes the match ignore case, so "customized" or "Pre_Built" also
                    // qualify.
                    if( lanrarelProduct.ToUpper().CompareTo( "CUSTOMIZED" ) == 0 || lanrarelProduct.ToUpper().CompareTo( "PRE_BUILT" ) == 0 )
                    {
                        return true;
                    }
                }

                if( CustomParameters == null ) return false;
                Parameter bybType = CustomParameters.Where( cp => cp.Name == "BYBType" ).FirstOrDefault();
                if( bybType == null ) return false;

                // Only the presence of BYBDisplayOrder is checked, not its value. For example,
                // BYBType "PRE_BUILT" with any BYBDisplayOrder gives true, and without
                // BYBDisplayOrder gives false.
                Parameter bybDisplayOrder = CustomParameters.Where( cp => cp.Name == "BYBDisplayOrder" ).FirstOrDefault();
                if( bybType.Value.ToUpper().CompareTo( "CUSTOMIZED" ) == 0 || bybType.Value.ToUpper().CompareTo( "PRE_BUILT" ) == 0 )
                {
                    if( bybDisplayOrder != null )
                    {
                        return true;
                    }
                }
                
                return false;
            }
        }
        [XmlElement("PriceList")]
        public PriceList Prices { get; set; }

        public string GetEscalatePercent(int quantity)
        {
            // The result is the Rate of the first reduction whose Qty parses to the given
            // quantity. For example, Qty "3" with Rate "10" makes GetEscalatePercent(3) return
            // "10". It returns null when there are no prices, no reduction list or no match. A
            // non-numeric Qty gives IntQty -1, so that entry matches only a request for -1.
            PriceList.Reduction reduction = Prices != null && Prices.EscalatingPriceReductions != null ? Prices.EscalatingPriceReductions.FirstOrDefault(e => e.IntQty == quantity) : null;
            if (reduction == null)
                return null;
            return reduction.Rate;
        }

        [XmlElement("SalesType")]
        public SalesType AvailabilityBySaleType { get; set; }

        /// <summary>
        /// Composition, Choices, CanAdds and Comments all share the Component type. Without
        /// XmlElement, each is serialized as a wrapper with Component children.
        /// </summary>
        public List<Component> Composition { get; set; }

        public List<Component>  Choices { get; set; }

        public List<Component> CanAdds { get; set; }

        public List<Component> Comments { get; set; }

        public List<Size> SizeSelection { get; set; }

        [XmlElement("Presentation")]
        public Presentation Images { get; set; }

        [XmlElement("SmartRouting")]
        public SmartRouting LanrarelSmartRouting { get; set; }

        /// <summary>
        /// Images starts as an empty Presentation; every list and the other nested objects stay
        /// null until they are set.
        /// </summary>
        public Product()
        {
            this.Images = new Presentation();
        }

        /// <summary>
        /// Deep copy; members that are null stay null. LanrarelSmartRouting is shared, not cloned.
        /// </summary>
        public object Clone()
        {
            // LimitedTimeDiscount is copied through the boolean property, so the copy's string is
            // always normalized. A source "yes" or null becomes "False", and "true" becomes
            // "True". Distribution and Prices are cloned by their own Clone methods, which need
            // their inner lists to be non-null.
            return new Product{
                                StatusCode = StatusCode,
                                Class = Class,
                                Category = Category,
                                Salable = Salable,
                                Code = Code,
                                IsMutuallyExclusive = IsMutuallyExclusive,
                                LimitedTimeDiscount = LimitedTimeDiscount,
                                Barcode = Barcode,
                                CustomParameters = CustomParameters == null ? null : new List<Parameter>( from p in CustomParameters select ( Parameter )( p.Clone() ) ),
                                Tags = Tags == null ? null : new List<Tag>( from t in Tags select new Tag { tag = t.tag } ),
                                Distribution = Distribution == null ? null : (DistribuitionPoints)Distribution.Clone(),
                                Prices = Prices == null ? null : (PriceList)Prices.Clone(),
                                AvailabilityBySaleType = AvailabilityBySaleType == null ? null : (SalesType)AvailabilityBySaleType.Clone(),
                                Composition = Composition == null ? null : new List<Component>( from p in Composition  select  (Component)( p.Clone() ) ),
                                Choices = Choices == null ? null : new List<Component>( from p in Choices select ( Component )( p.Clone() ) ),
                                CanAdds = CanAdds == null ? null : new List<Component>( from p in CanAdds select ( Component )( p.Clone() ) ),
                                Comments = Comments == null ? null : new List<Component>( from p in Comments select ( Component )( p.Clone() ) ),
                                SizeSelection = SizeSelection == null ? null : new List<Size>( from p in SizeSelection select ( Size )( p.Clone() ) ),
                                Images = Images == null ? null : (Presentation)Images.Clone(),
                                LanrarelSmartRouting = LanrarelSmartRouting
                           };
        }

        /// <summary>
        /// A free-form name/value pair. CanShowPrice and IsBYB look these up by Name, and the first
        /// match wins.
        /// </summary>
        public class Parameter : ICloneable
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlAttribute("value")]
            public string Value { get; set; }

            public object Clone() { 
                return new Parameter {
                                        Name = Name,
                                        Value = Value
                                    };
            }
        }

        public class DistribuitionPoints : ICloneable
        {
            [XmlElement("Point")]
            public List<string> Points { get; set; }

            public object Clone()
            {
                // Points must be non-null. string.Clone returns the same instance, so the list is
                // new but its strings are shared.
                return new DistribuitionPoints{Points = new List<string>(from p in Points select (string)(p.Clone()))};
            }
        }

        public class PriceList : ICloneable
        {
            #region Helper Classes
            /// <summary>
            /// These string constants are the known PricingMethod values. IsMethodRegular compares
            /// against the same text as Regular.
            /// </summary>
            public class MethodEnum
            {
                public const string Regular = "REGULAR_PRICE";
                public const string ComponentPrice = "COMPONENT_PRICE_REDUCTION";
                public const string CCMAllComponents = "ESCALATING_CCM_PRICE_REDUCTION_ALL_COMPONENTS";
                public const string CCMNonAnchorComponents = "ESCALATING_CCM_PRICE_REDUCTION_NON_ANCHOR_COMPONENTS";
                public const string ComponentAllComponents = "ESCALATING_COMPONENT_PRICE_REDUCTION_ALL_COMPONENTS";
                public const string ComponentNonAnchorComponents = "ESCALATING_COMPONENT_PRICE_REDUCTION_NON_ANCHOR_COMPONENTS";
            }
            
            public enum PriceCode
            {
                /// <summary>
                /// None has no XmlEnum attribute, so XmlSerializer uses its member name for it.
                /// </summary>
                None = -1,
                [XmlEnum("EATIN")]
                EatIn = 0,
                [XmlEnum("TAKEOUT")]
                TakeOut = 1,
                [XmlEnum("OTHER")]
                Other = 2
            }

            public class Reduction : ICloneable
            {
                [XmlAttribute("Qty")]
                public string Qty { get; set; }

                [XmlAttribute("Rate")]
                public string Rate { get; set; }

                public int IntQty
                {
                    get { 
                        int result;

                        // A Qty that is missing or not an integer gives -1. For example, "5" gives
                        // 5, and "2.5" or null gives -1.
                        if (!int.TryParse(Qty, out result))
                        {
                            return -1;
                        }

                        return result;
                    }
                }

                public object Clone()
                {
                    return new Reduction { Qty = Qty, Rate = Rate };
                }
            }

            public class Pricing : ICloneable
            {

                [XmlAttribute("priceCode")]
                public PriceCode Code { get; set; }

                [XmlElement("Price")]
                public string AmountString { get { return Amount.ToString(); }
                    set { 
                        decimal result;
                        if (!string.IsNullOrWhiteSpace(value) && decimal.TryParse(value, out result))
                        {
                            Amount = result;
                        }
                    }
                }

                public decimal Amount { get; set; }

                public object Clone()
                {
                    return new Pricing
                    {
                        Code = Code,
                        Amount = Amount
                    };
                }
            }
            #endregion

            [XmlElement("PricingMethod")]
            public string PricingMethod { get; set; }

            public bool IsMethodRegular
            {
                // A null or empty method counts as regular. Any other value must equal
                // "REGULAR_PRICE" exactly, with case checked.
                get { return string.IsNullOrEmpty(PricingMethod) || PricingMethod == "REGULAR_PRICE"; }
            }

            /// <summary>
            /// With no XmlElement attribute, the serializer wraps these as Reduction children, and
            /// PriceTag as Pricing children.
            /// </summary>
            public List<Reduction> EscalatingPriceReductions { get; set; }

            public List<Pricing> PriceTag{ get; set; }
            
            /// <summary>
            /// Both lists must be non-null.
            /// </summary>
            public object Clone()
            {
                return new PriceList{
                                     PricingMethod = PricingMethod,
                                     PriceTag = new List<Pricing>(from p in PriceTag select (Pricing)p.Clone()),
                                     EscalatingPriceReductions = new List<Reduction>(from e in EscalatingPriceReductions select (Reduction)e.Clone())
                                    };
            }
        }

        /// <summary>
        /// A public field rather than a property, but XmlSerializer handles public fields as well.
        /// Product.Clone copies it by building a new Tag with the same string.
        /// </summary>
        public class Tag
        {
            [XmlElement("Tag")]
            public string tag;
        }

        public class SalesType : ICloneable
        {
            [XmlAttribute("eatin")]
            public bool EatIn { get; set; }

            [XmlAttribute("takeout")]
            public bool TakeOut { get; set; }

            [XmlAttribute("other")]
            public bool Other { get; set; }

            public SalesType()
            {
                // All three start true, and the serializer only sets attributes it finds. So an
                // attribute missing from the XML leaves that sale type available.
                EatIn = TakeOut = Other = true;
            }

            public object Clone()
            {
                return new SalesType { EatIn = EatIn, TakeOut = TakeOut, Other = Other };
            }
        }

        public class Component : ICloneable
        {
            [XmlElement("ProductCode")]
            public string ProductCode { get; set; }

            [XmlElement("DefaultQuantity")]
            public int DefaultQuantity { get; set; }

            [XmlElement("MinQuantity")]
            public int MinQuantity { get; set; }

            [XmlElement("MaxQuantity")]
            public int MaxQuantity { get; set; }

            [XmlElement("RefundThreshold")]
            public int RefundThreshold { get; set; }

            [XmlElement("ChargeThreshold")]
            public int ChargeThreshold { get; set; }

            [XmlElement("CostInclusive")]
            public bool CostInclusive { get; set; }

            [XmlElement("Anchor")]
            public bool Anchor { get; set; }

            /// <summary>
            /// Copies every field, Anchor included.
            /// </summary>
            public object Clone()
            {
                return new Component
                           {
                               ProductCode = ProductCode,
                               DefaultQuantity = DefaultQuantity,
                               MinQuantity = MinQuantity,
                               MaxQuantity = MaxQuantity,
                               RefundThreshold = RefundThreshold,
                               ChargeThreshold = ChargeThreshold,
                               CostInclusive = CostInclusive,
                               Anchor = Anchor
                           };
            }
        }

        public class Size : ICloneable
        {
            [XmlAttribute("entry")]
            public string Entry { get; set; }

            [XmlAttribute("code")]
            public string Code { get; set; }

            public object Clone()
            {
                return new Size
                           {
                               Entry = Entry,
                               Code = Code
                           };
            }
        }

        /// <summary>
        /// The XML element names carry a CSO prefix, while the properties do not.
        /// </summary>
        public class Presentation : ICloneable
        {
            [XmlElement("CSOCircleImageName")]
            public string CircleImageName { get; set;}

            [XmlElement("CSOLargeImageName")]
            public string LargeImageName { get; set;}

            [XmlElement("CSOSmallImageName")]
            public string SmallImageName { get; set; }

            [XmlElement("CSOCartImageName")]
            public string CartImageName { get; set;}

            [XmlElement("CSOGrillImageName")]
            public string GrillImageName { get; set;}

            [XmlElement("CSODimensionImageName")]
            public string DimensionImageName { get; set; }

            public object Clone(){
                return new Presentation {
                                CircleImageName = CircleImageName,
                                LargeImageName = LargeImageName,
                                SmallImageName = SmallImageName,
                                CartImageName = CartImageName,
                                GrillImageName = GrillImageName,
                                DimensionImageName = DimensionImageName
                            };
            }
        }

        public class SmartRouting : ICloneable
        {
            /// <summary>
            /// IsBYB reads this value and treats CUSTOMIZED or PRE_BUILT, in any letter case, as a
            /// BYB product.
            /// </summary>
            [XmlElement("LanrarelProduct")]
            public string LanrarelProduct { get; set; }

            public object Clone()
            {
                return new SmartRouting { LanrarelProduct = LanrarelProduct};
            }
        }
    }
}
