/*
 * Parses a nutritional options block from XML: the outer element supplies a rootCodes string and
 * one NutritionalOptionsItem per child Item element. Each item reads its code, name and image. It
 * then optionally reads a NutritionalInfo list of Info entries and a DailyValues list of Value
 * entries, each wrapped in its own small nested class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.NewPOS.Common;


namespace SYROTO.NewPOS.Entities
{
    public class NutritionalOptions
    {
        /// <summary>
        /// Raw rootCodes attribute text, empty when the attribute is absent; it is stored unsplit.
        /// </summary>
        public string RootProductCodes { get; private set; }

        public NutritionalOptions(XElement element)
        {
            RootProductCodes = XmlHelper.GetAttributeValue(element, "rootCodes", string.Empty);
            this.Items = element.Elements("Item").Select(p => new NutritionalOptionsItem(p)).ToList();
        }

        public List<NutritionalOptionsItem> Items { get; set; }

    }

    public class NutritionalOptionsItem
    {
        public class Nutrition
        {
            public Nutrition(XElement element)
            {
                Type = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "type", ""));
                Value = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "value", ""));
                // Active is false unless the attribute is given.
                Active = XmlHelper.GetAttributeValue(element, "active", false);
            }

            public string Type { get; set; }
            public string Value { get; set; }
            public bool Active { get; set; }
        }

        public class DailyValue
        {
            public DailyValue(XElement element)
            {
                Description = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "description", ""));
            }

            public string Description { get; set; }
        }

        public NutritionalOptionsItem(XElement element)
        {
            // The code is held as a string with "0" as its fallback, rather than as an integer.
            this.Code = XmlHelper.GetAttributeValue(element, "code", "0");
            this.Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name", null));
            this.Image = XmlHelper.GetAttributeValue(element, "image", null);
            // Both lists stay null when their container element is missing, but become empty lists
            // when the container exists without children, so readers must check for null.
            if (element.Element("NutritionalInfo") != null)
            {
                this.NutritionalInfo = element.Element("NutritionalInfo").Elements("Info").Select(p => new Nutrition(p)).ToList();
            }
            if (element.Element("DailyValues") != null)
            {
                this.DailyValues = element.Element("DailyValues").Elements("Value").Select(p => new DailyValue(p)).ToList();
            }           
        }

        public string Code { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }

        public List<Nutrition> NutritionalInfo { get; set; }

        public List<DailyValue> DailyValues { get; set; }
    }
}
