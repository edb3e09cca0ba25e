/*
 * Parses one customizable product entry from XML, together with its optional size choices and
 * grill lines, which are held as the nested SizeOption and Grill classes. The constructor reads
 * its own attributes first, then builds each nested list from a wrapper element: SizeSelection
 * holds SizeOption children and Grills holds Grill children. Display names pass through
 * FormatHelper.TranslateSymbols before they are stored.
 */
namespace SYROTO.NewPOS.Entities
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using SYROTO.Common;
    using SYROTO.NewPOS.Common;

    public class CustomizeOptionsItem
    {
        public CustomizeOptionsItem(XElement element)
        {
            this.Code = XmlHelper.GetAttributeValue(element, "code", "0");
            this.Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name"));
            this.NpName = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "npName"));
            this.Image = XmlHelper.GetAttributeValue(element, "image");
            this.GrillIndex = XmlHelper.GetAttributeValue(element, "grillIndex", 0);
            this.IsCustomizable = XmlHelper.GetAttributeValue(element, "customizable", false);
            this.IsResizable = XmlHelper.GetAttributeValue(element, "resizable", false);
            this.IsBYB = XmlHelper.GetAttributeValue(element, "isBYB", false);
            // The cast to string selects the string overload of GetAttributeValue, so null rather
            // than an empty string is the fallback passed in.
            this.ButtonLabel = XmlHelper.GetAttributeValue(element, "buttonLabel", (string)null);
            // Without a SizeSelection wrapper the list stays null, while a wrapper with no
            // SizeOption children gives an empty list, so readers must handle both.
            if (element.Element("SizeSelection") != null)
            {
                this.SizeSelection = (from p in element.Element("SizeSelection").Elements("SizeOption") select new SizeOption(p)).ToList();
            }

            // Grills follows the same rule: it is null when the wrapper is absent and empty when
            // the wrapper has no Grill children.
            if (element.Element("Grills") != null)
            {
                this.Grills = (from p in element.Element("Grills").Elements("Grill") select new Grill(p)).ToList();
            }
        }

        public string Code { get; set; }

        public string Name { get; set; }

        public string NpName { get; set; }

        public string Image { get; set; }

        public int GrillIndex { get; set; }

        public bool IsCustomizable { get; set; }

        public bool IsResizable { get; set; }

        public bool IsBYB { get; set; }

        public string ButtonLabel { get; set; }

        public List<SizeOption> SizeSelection { get; set; }

        public List<Grill> Grills { get; set; }

        /// <summary>
        /// The price difference is kept as the raw priceDiff string, and PriceDiffText gives a
        /// formatted form of it.
        /// </summary>
        public class SizeOption
        {
            public SizeOption(XElement element)
            {
                this.Code = XmlHelper.GetAttributeValue(element, "code", "0");
                this.Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name"));
                this.Image = XmlHelper.GetAttributeValue(element, "image");
                this.PriceDiff = XmlHelper.GetAttributeValue(element, "priceDiff", "0");
            }

            public string Code { get; set; }

            public string Name { get; set; }

            public string Image { get; set; }

            public string PriceDiff { get; set; }

            /// <summary>
            /// The text is recomputed on every read from the current PriceDiff string, so changing
            /// PriceDiff also changes the displayed text.
            /// </summary>
            public string PriceDiffText
            {
                get { return FormatHelper.FormatNumber(this.PriceDiff, true, true); }
            }
        }

        public class Grill
        {
            public Grill(XElement element)
            {
                this.Code = XmlHelper.GetAttributeValue(element, "code", "0");
                this.Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name"));
                // DefaultQuantity and Quantity come from separate attributes, defQty and qty, and
                // each falls back to 0 independently.
                this.DefaultQuantity = XmlHelper.GetAttributeValue(element, "defQty", 0);
                this.Quantity = XmlHelper.GetAttributeValue(element, "qty", 0);
                this.Modifiers = XmlHelper.GetAttributeValue(element, "modifiers", 0);
                this.Text = XmlHelper.GetAttributeValue(element, "text");
            }

            public string Code { get; set; }

            public string Name { get; set; }

            public int DefaultQuantity { get; set; }

            public int Quantity { get; set; }

            public int Modifiers { get; set; }

            public string Text { get; set; }
        }
    }
}
