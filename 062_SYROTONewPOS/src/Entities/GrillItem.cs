/*
 * Holds one grill item parsed from an XML element and compares such items by value. The
 * constructor reads each attribute through XmlHelper with a default for missing ones, applies
 * symbol translation to display text, and builds nested swap items only when a SwapItems child
 * exists. Equals(object), Equals(GrillItem) and the == operator all delegate to CheckAttributes,
 * which compares the parsed fields one by one. GetHashCode mixes four of those compared fields, so
 * value-equal items land in the same hash bucket.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.NewPOS.Common;
using static SYROTO.Common.Constants;

namespace SYROTO.NewPOS.Entities
{
    public sealed class GrillItem : IEquatable<GrillItem>
    {
        #region Constructors

        /// <summary>
        /// Missing attributes fall back to the defaults given: 0 for Index and the quantities, "0"
        /// for Code and the quantity-text and threshold strings, null for the other text, true for
        /// IsDefaultQty and false for the other flags. Name, Text, the units, the quantity texts
        /// and Energy pass through TranslateSymbols; Code, ImageName, UnitPrice and the thresholds
        /// are kept as read.
        /// </summary>
        public GrillItem(XElement element)
        {
            Index = XmlHelper.GetAttributeValue(element, "index", 0);
            Code = XmlHelper.GetAttributeValue(element, "code", "0");
            Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name", (string)null));
            Text = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "text", (string)null));
            ImageName = XmlHelper.GetAttributeValue(element, "image", (string)null);
            UnitPrice = XmlHelper.GetAttributeValue(element, "unitPrice", (string)null);
            CurrentQuantity = XmlHelper.GetAttributeValue(element, "curQty", 0);
            DefaultQuantity = XmlHelper.GetAttributeValue(element, "defQty", 0);
            MinQuantity = XmlHelper.GetAttributeValue(element, "minQty", 0);
            MaxQuantity = XmlHelper.GetAttributeValue(element, "maxQty", 0);
            IsDefaultQty = XmlHelper.GetAttributeValue(element, "isDefaultQty", true);
            CanRemove = XmlHelper.GetAttributeValue(element, "canRemove", false);
            CanAdd = XmlHelper.GetAttributeValue(element, "canAdd", false);
            CanSetLight = XmlHelper.GetAttributeValue(element, "canSetLight", false);
            CanSetOnly = XmlHelper.GetAttributeValue(element, "canSetOnly", false);
            Modifiers = XmlHelper.GetAttributeValue(element, "modifiers", 0);
            // A missing type attribute gives ItemType.Unknown.
            Type = XmlHelper.GetEnumAttributeValue<ItemType>(element, "type", ItemType.Unknown);
            SingularUnit = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "singular", (string)null));
            PluralUnit = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "plural", (string)null));
            QuantityText = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "quantityText", "0"));
            CalloutQuantityText = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "calloutQuantityText", "0"));
            ChargeThreshold = XmlHelper.GetAttributeValue(element, "chargeThreshold", "0");
            RefundThreshold = XmlHelper.GetAttributeValue(element, "refundThreshold", "0");

            // Without a SwapItems child the property stays null.
            if (element.Element("SwapItems") != null)
            {
                SwapItems = new GrillSwapItems(element.Element("SwapItems"));
            }
            IsContainer = XmlHelper.GetAttributeValue(element, "isContainer", false);

            Energy = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "energy", (string)null));
            HasAllergenItems = XmlHelper.GetAttributeValue(element, "hasAllergens", false);
            HasSignaledAllergenItems = XmlHelper.GetAttributeValue(element, "hasSignaledAllergens", false);
            // Every item gets the same translated allergen alert text rather than a value read
            // from the element.
            AllergenText = String.Format(FormatHelper.Translate_I18N(I18NKeys.CSO_ALLERGENS_ALERT_TEXT));
            ShowNutrition = XmlHelper.GetAttributeValue(element, "showNutrition", false);

        }

        /// <summary>
        /// Values are fixed explicitly; Unknown is 0, which is also the enum's default value, so an
        /// unassigned ItemType reads as Unknown.
        /// </summary>
        public enum ItemType
        {
            Unknown = 0,
            Composition = 1,
            CanAdds = 2,
            Comment = 3
        }

        #endregion

        #region Properties
        public int Index { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Text { get; set; }

        public string ImageName { get; set; }

        public string UnitPrice { get; set; }

        public int CurrentQuantity { get; set; }

        public int DefaultQuantity { get; set; }

        public int MinQuantity { get; set; }

        public int MaxQuantity { get; set; }

        public bool IsDefaultQty { get; set; }

        public bool CanRemove { get; set; }

        public bool CanAdd { get; set; }

        public bool IsContainer { get; set; }

        public string Energy { get; set; }

        public bool HasAllergenItems { get; set; }

        public bool HasSignaledAllergenItems { get; set; }

        public string AllergenText { get; set; }

        public bool CanSetLight { get; set; }

        public bool CanSetOnly { get; set; }

        public int Modifiers { get; set; }

        public ItemType Type { get; set; }

        public string SingularUnit { get; set; }

        public string PluralUnit { get; set; }

        public string QuantityText { get; set; }

        public string CalloutQuantityText { get; set; }

        public string ChargeThreshold { get; set; }

        public string RefundThreshold { get; set; }

        public GrillSwapItems SwapItems { get; set; }

        public bool ShowNutrition { get; set; }

        #endregion

        #region Equals

        /// <summary>
        /// A null argument or an object of another type gives false before any field is compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var item = obj as GrillItem;
            if (item == null)
            {
                return false;
            }

            return CheckAttributes(this, item);
        }

        /// <summary>
        /// Typed overload for IEquatable; runs the same field comparison with no type check needed.
        /// </summary>
        public bool Equals(GrillItem item)
        {
            if (item == null)
            {
                return false;
            }

            return CheckAttributes(this, item);
        }

        /// <summary>
        /// Hashes a subset of the fields compared in CheckAttributes, so equal items hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing. Worked
            // case: Index 2, Code and Name null, Type Composition gives 17*31+2=529, then 16399,
            // 508369, and 15759439+1=15759440. Since Index, Code, Name and Type are settable,
            // changing them while the item sits in a hash-based collection changes its hash and
            // the collection can no longer find it.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + Index;
                hash = hash * 31 + (Code != null ? Code.GetHashCode() : 0);
                hash = hash * 31 + (Name != null ? Name.GetHashCode() : 0);
                hash = hash * 31 + (int)Type;
                return hash;
            }
        }

        public static bool operator ==(GrillItem a, GrillItem b)
        {
            // The same reference, including both sides null, is equal without comparing fields.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // Casting to Object keeps this check from calling the overloaded operator recursively;
            // one null side then means unequal.
            if ((Object)a == null || (Object)b == null)
            {
                return false;
            }

            return CheckAttributes(a, b);
        }

        /// <summary>
        /// Defined as the negation of == so the two operators never disagree.
        /// </summary>
        public static bool operator !=(GrillItem a, GrillItem b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Returns false at the first differing field. String fields use string equality, which is
        /// ordinal and case-sensitive, and two null strings match. IsContainer, Energy,
        /// AllergenText and ShowNutrition take no part, so items that differ only there count as
        /// equal.
        /// </summary>
        private static bool CheckAttributes(GrillItem a, GrillItem b)
        {
            if (a.Index != b.Index)
            {
                return false;
            }
            if (a.Code != b.Code)
            {
                return false;
            }
            if (a.Name != b.Name)
            {
                return false;
            }
            if (a.Text != b.Text)
            {
                return false;
            }
            if (a.ImageName != b.ImageName)
            {
                return false;
            }
            if (a.UnitPrice != b.UnitPrice)
            {
                return false;
            }
            if (a.CurrentQuantity != b.CurrentQuantity)
            {
                return false;
            }
            if (a.DefaultQuantity != b.DefaultQuantity)
            {
                return false;
            }
            if (a.MinQuantity != b.MinQuantity)
            {
                return false;
            }
            if (a.MaxQuantity != b.MaxQuantity)
            {
                return false;
            }
            if (a.IsDefaultQty != b.IsDefaultQty)
            {
                return false;
            }
            if (a.CanRemove != b.CanRemove)
            {
                return false;
            }
            if (a.CanAdd != b.CanAdd)
            {
                return false;
            }
            if (a.CanSetLight != b.CanSetLight)
            {
                return false;
            }
            if (a.CanSetOnly != b.CanSetOnly)
            {
                return false;
            }
            if (a.Modifiers != b.Modifiers)
            {
                return false;
            }
            if (a.Type != b.Type)
            {
                return false;
            }
            if (a.SingularUnit != b.SingularUnit)
            {
                return false;
            }
            if (a.PluralUnit != b.PluralUnit)
            {
                return false;
            }
            if (a.QuantityText != b.QuantityText)
            {
                return false;
            }
            if (a.CalloutQuantityText != b.CalloutQuantityText)
            {
                return false;
            }
            if (a.ChargeThreshold != b.ChargeThreshold)
            {
                return false;
            }
            if (a.RefundThreshold != b.RefundThreshold)
            {
                return false;
            }
            // SwapItems is compared with the != operator of GrillSwapItems, which for a type
            // without its own operator means both items must hold the same instance.
            if (a.SwapItems != b.SwapItems)
            {
                return false;
            }
            if (a.HasAllergenItems != b.HasAllergenItems)
            {
                return false;
            }
            if (a.HasSignaledAllergenItems != b.HasSignaledAllergenItems)
            {
                return false;
            }

            return true;
        }

        #endregion

    }
}
