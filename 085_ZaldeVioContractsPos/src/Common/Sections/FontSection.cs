/*
 * Builds a configuration section of five string parameters describing a font. Family and Size get
 * the defaults ARIAL and 12px here, while Weight, Style and Decoration come ready-made from
 * StringParameterHelper. Sections that nest it, such as IndicatorSection, change those defaults
 * through object initializers that run after this constructor.
 */
using ZaldeVio.Contracts.Pos.Configurations.Helpers;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Pos.Common.Sections
{
    public class FontSection : ConfigurationSectionHolder
    {
        public StringParameter Family;
        public StringParameter Size;
        public StringParameter Weight;
        public StringParameter Style;
        public StringParameter Decoration;

        public FontSection(string sectionName, string description) : base(sectionName, description)
        {
            Family = new StringParameter("Family", "Font family")
            {
                DefaultValue = "ARIAL"
            };
            Size = new StringParameter("Size", "Font size")
            {
                DefaultValue = "12px"
            };
            Weight = StringParameterHelper.GetFontWeight("Weight", "Font weight");
            Style = StringParameterHelper.GetFontStyle("Style", "Font style");
            Decoration = StringParameterHelper.GetFontDecoration("Decoration", "Font decoration");
        }
    }
}
