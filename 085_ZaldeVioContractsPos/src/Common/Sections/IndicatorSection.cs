/*
 * Declares the configuration section for an indicator area. It holds normal and alert colours, a
 * border colour, a nested font section, and transparency and border flags, each false by default.
 * The constructor creates every parameter with its name, description and default value. The nested
 * FontSection's defaults are then replaced by an initializer right after its own constructor has
 * run.
 */
using System.Drawing;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Pos.Common.Sections
{
    public class IndicatorSection : ConfigurationSectionHolder
    {
        public ColorParameter AlertBackgroundColor;
        public ColorParameter AlertFontColor;

        public ColorParameter FontColor;
        public ColorParameter BackgroundColor;
        public ColorParameter BorderColor;

        public FontSection Font;

        public BooleanParameter Transparency;
        public BooleanParameter ShowBorder;

        public IndicatorSection(string name, string description)
            : base(name, description)
        {
            // Colours can be set as a Color or as a colour name string. FromArgb takes alpha
            // first, so alpha 255 makes this an opaque colour with RGB 211, 208, 200.
            AlertBackgroundColor = new ColorParameter("AlertBackgroundColor", "Background color to show in the indicator area when an alert is exhibited")
            {
                DefaultValue = Color.FromArgb(255, 211, 208, 200)
            };

            AlertFontColor = new ColorParameter("AlertFontColor", "Font color to show in the indicator area when an alert is exhibited")
            {
                DefaultValueString = "RED"
            };

            FontColor = new ColorParameter("FontColor", "Font color of the indicator area")
            {
                DefaultValueString = "BLACK"
            };

            // Same opaque grey as AlertBackgroundColor, so with default values an alert changes
            // only the font colour, from BLACK to RED.
            BackgroundColor = new ColorParameter("BackgroundColor", "Background color of the indicator area")
            {
                DefaultValue = Color.FromArgb(255, 211, 208, 200)
            };

            BorderColor = new ColorParameter("BorderColor", "Border color of the indicator area") {DefaultValueString = "BLACK"};

            // The nested initializers assign into the parameter objects FontSection already
            // created rather than replacing them. Family stays ARIAL, Size becomes 11px instead of
            // 12px, and Weight's default becomes the string "Bold". Style and Decoration keep the
            // helper defaults.
            Font = new FontSection("Font", "Font family and style of the indicator area")
            {
                Family = { DefaultValue = "ARIAL" },
                Size = { DefaultValue = "11px" },
                Weight =
                {
                    DefaultValue = FontWeight.Bold.ToString()
                }
            };

            Transparency = new BooleanParameter("Transparency", "Transparency of the indicator area")
            {
                DefaultValue = false
            };

            ShowBorder = new BooleanParameter("ShowBorder", "Show border of the indicator area")
            {
                DefaultValue = false
            };
        }
    }
}
