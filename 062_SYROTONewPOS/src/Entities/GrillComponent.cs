/*
 * Builds a grill component from one XML element by reading its price, container type,
 * extra-ingredient limit, child items, energy text and allergen flags. Attributes that may be
 * absent or malformed are checked before use. A bad containerType or maxExtraIngredients value
 * therefore falls back to a default instead of stopping construction.
 */
namespace SYROTO.NewPOS.Entities
{
    using SYROTO.Common;
    using SYROTO.Common.Logging;
    using SYROTO.NewPOS.Common;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public sealed class GrillComponent
    {
        public GrillComponent(XElement element)
        {
            this.Index = XmlHelper.GetAttributeValue(element, "index", 0);
            this.Code = XmlHelper.GetAttributeValue(element, "code", 0);
            this.Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name"));
            this.IsSelected = XmlHelper.GetAttributeValue(element, "isSelected", false);
            this.BackgroundImage = XmlHelper.GetAttributeValue(element, "backgroundImage");

            // UnitPrice is set only when the attribute exists; otherwise it keeps the decimal
            // default of 0.
            if (element.Attribute("unitPrice") != null)
                this.UnitPrice = element.Attribute("unitPrice").ParseCurrency();

			GrillContainerType containerType;
	        // Parsing ignores case, so the fallback "NONE" or a value such as "none" matches
	        // GrillContainerType.None. Enum.TryParse also accepts numeric strings.
	        if (System.Enum.TryParse(XmlHelper.GetAttributeValue(element, "containerType", "NONE"), true, out containerType))
	        {
	            this.ContainerType = containerType;
	        }
	        else
		        {
			        // An unrecognised value is logged together with the product code and replaced
			        // by None, so the product still loads without a container.
			        LogHelper.Log.WarnFormat("Cannot parse a GrillContainerType from string '{0}' for product code '{1}' " +
			                                 "Product will display without a grill container.",
			            XmlHelper.GetAttributeValue(element, "containerType", "NONE"), this.Code,
			            LogEventID.EventID.InvalidGrillContainerType);
			        this.ContainerType = GrillContainerType.None;
		        }

			int intOut;
            // A non-integer value such as "abc" fails TryParse and leaves MaxExtraIngredients at
            // 0, while "3" sets it to 3.
            if (int.TryParse(XmlHelper.GetAttributeValue(element, "maxExtraIngredients", "0"), out intOut))
                this.MaxExtraIngredients = intOut;

            // Every direct Item child becomes a GrillItem; with no Item children the list is
            // empty, not null.
            this.GrillComponentItems = (from p in element.Elements("Item") select new GrillItem(p)).ToList();

            this.Energy = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "energy"));
            this.EnergyMask = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "energyMask"));
            this.EnergySuffix = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "energySuffix"));
            this.EnergyUnformated = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "energyUnformated"));
            this.HasAllergenItems = XmlHelper.GetAttributeValue(element, "hasAllergens", false);
            this.HasSignaledAllergenItems = XmlHelper.GetAttributeValue(element, "hasSignaledAllergens", false);
        }

        public int Index { get; set; }

        public int Code { get; set; }

        public GrillContainerType ContainerType { get; set; }

        public string Name { get; set; }

        public bool IsSelected { get; set; }

        public string BackgroundImage { get; set; }

        public decimal UnitPrice { get; set; }

        public int MaxExtraIngredients { get; set; }

        public List<GrillItem> GrillComponentItems { get; set; }

        public string Energy { get; set; }

        public string EnergyMask { get; set; }

        public string EnergySuffix { get; set; }

        public string EnergyUnformated { get; set; }

        public bool HasAllergenItems { get; set; }

        public bool HasSignaledAllergenItems { get; set; }
    }
}
