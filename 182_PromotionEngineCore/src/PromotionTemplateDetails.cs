/*
 * Builds two views of a promotion template straight from its XElement with LINQ to XML rather than
 * XmlSerializer. PromotionTemplateDetails uses the ValueHelper extensions, so child elements are
 * found in the template element's own namespace and absent values become null; it falls back to
 * alternative element names and keeps the source element. PromotionTemplateInfo reads only a
 * summary, looks up child elements in no namespace, and requires its three attributes to be
 * present.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace PromotionEngine.Core
{
    public class PromotionTemplateDetails
    {

        public PromotionTemplateDetails(XElement xml)
        {
            Id = xml.AttributeValue("id");
            OriginalId = xml.AttributeValue("originalId");

            // The fallback applies only when the Name element is absent; an empty Name element
            // yields "" and ShortDescription is not consulted.
            Name = xml.ElementValue("Name") ?? xml.ElementValue("ShortDescription");

            Description = xml.ElementValue("Description") ?? xml.ElementValue("LongDescription");

            NameResource = xml.ElementValue("NameResource");
            DescriptionResource = xml.ElementValue("DescriptionResource");

            // Found in the same namespace as the template element, so namespaced and plain
            // documents both work.
            var parametersElement = xml.ElementNs("Parameters");
            // Parameters stays null when the template has no Parameters element.
            if (parametersElement != null)
            {
                // Every child element becomes a TemplateParameter, whatever its name.
                Parameters = parametersElement.Elements().Select(p => new TemplateParameter(p)).ToArray();
            }

            TemplateType = xml.AttributeValue("type");

            RedemptionMode redemptionMode;
            // The result of TryParse is ignored: a missing or unrecognised redemptionMode leaves
            // the enum's zero value. Parsing is case-sensitive and accepts numeric strings.
            Enum.TryParse(xml.AttributeValue("redemptionMode"), out redemptionMode);
            RedemptionMode = redemptionMode;

            // Stores a reference to the caller's element, so later edits to that element show
            // through Xml.
            Xml = xml;
        }

        public RedemptionMode RedemptionMode { get; set; }

        public string TemplateType { get; set; }

        public XElement Xml { get; set; }

        public TemplateParameter[] Parameters { get; set; }

        public string DescriptionResource { get; set; }

        public string Description { get; set; }

        public string NameResource { get; set; }

        public string Name { get; set; }

        public string Id { get; set; }
        public string OriginalId { get; set; }
    }


    public class PromotionTemplateInfo
    {
        public PromotionTemplateInfo(XElement xml)
        {
            // Element("Name") searches in no namespace, so under a namespaced template element
            // this finds nothing; unlike the details class, there is no ShortDescription fallback.
            var nameElement = xml.Element("Name");
            if (nameElement != null)
            {
                Name = nameElement.Value;
            }

            var nameResource = xml.Element("NameResource");
            if (nameResource != null)
            {
                NameResource = nameResource.Value;
            }

            // Attribute(...).Value throws NullReferenceException when type, id or originalId is
            // missing, so all three attributes are required.
            TemplateType = xml.Attribute("type").Value;

            Id = xml.Attribute("id").Value;
            OriginalId = xml.Attribute("originalId").Value;
        }

        public string Id { get; set; }
        public string OriginalId { get; set; }

        public string TemplateType { get; set; }

        public string NameResource { get; set; }

        public string Name { get; set; }

    }
}
