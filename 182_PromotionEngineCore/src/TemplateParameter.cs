/*
 * Describes one template parameter read from an XML element. Name, type, default value and
 * category come from attributes, while the description and the two resource keys come from child
 * elements. Each lookup passes null to ValueHelper as its fallback value.
 */
namespace PromotionEngine.Core
{
    using System.Xml.Linq;
    using Validators;

    public class TemplateParameter
    {
        public TemplateParameter(XElement xml)
        {
            Name = ValueHelper.AttributeValue(xml, "name", null);
            ParameterType = ValueHelper.AttributeValue(xml, "type", null);
            Description = ValueHelper.ElementValue(xml, "Description", null);
            NameResource = ValueHelper.ElementValue(xml, "NameResource", null);
            DescriptionResource = ValueHelper.ElementValue(xml, "DescriptionResource", null);
            // The default value is read from an attribute named "defval".
            DefaultValue = ValueHelper.AttributeValue(xml, "defval", null);
            Category = ValueHelper.AttributeValue(xml, "category", null);
        }

        public string Category { get; set; }
        public string DefaultValue { get; set; }
        public string DescriptionResource { get; set; }
        public string NameResource { get; set; }
        public string Description { get; set; }
        public string ParameterType { get; set; }
        public string Name { get; set; }
    }
}
