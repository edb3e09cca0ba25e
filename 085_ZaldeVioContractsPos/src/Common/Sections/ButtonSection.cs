/*
 * Groups the settings of one touch button: its text, font, normal and pressed font and background
 * colors, and normal and pressed images. The constructor creates every child parameter. Because of
 * that, the screen sections can change one child's default with a nested object initializer, as
 * they do with Image, and find the child already there. Each child gets a key string that can
 * differ from its field name.
 */
using System.Drawing;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Enumerations;

namespace ZaldeVio.Contracts.Pos.Common.Sections
{
    public class ButtonSection : ConfigurationSectionHolder
    {

        public StringParameter Text;
        public FontSection Font;
        public ColorParameter FontColor;
        public ColorParameter FontColorClicked;
        public ColorParameter BgColor;
        public ColorParameter BgColorClicked;

        public StringParameter Image;
        public StringParameter ImageClicked;

        public ButtonSection(string name, string description)
            : base(name, description)
        {
            // The Text field is created under the key "Message", not "Text".
            this.Text = new StringParameter("Message", "The numpad button's text");
            this.Font = new FontSection("Font", "The numpad button's font");
            // Colors default through DefaultValueString as named colors: black text on white when
            // idle, swapped to white text on black when pressed.
            this.FontColor = new ColorParameter("FontColor", "The numpad button's font color") { DefaultValueString = "BLACK" };
            this.FontColorClicked = new ColorParameter("FontColorClicked", "The numpad button's font color when pressed") { DefaultValueString = "WHITE" };
            this.BgColor = new ColorParameter("BgColor", "The numpad button's background color when pressed") { DefaultValueString = "WHITE" };
            this.BgColorClicked = new ColorParameter("BgColorClicked", "The numpad button's background color when pressed") { DefaultValueString = "BLACK" };
            this.Image = new StringParameter("Image", "The numpad button's image");
            this.ImageClicked = new StringParameter("ImageClicked", "The numpad button's image when pressed");
        }

    }
}
