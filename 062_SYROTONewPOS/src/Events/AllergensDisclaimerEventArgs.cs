/*
 * Reads the allergen disclaimer screen from an XML element: a flag, the image and text values, and
 * the titles of up to three known buttons.
 */
using System;
using System.Xml.Linq;
using SYROTO.Common.Extensions;
using SYROTO.NewPOS.Common;

namespace SYROTO.NewPOS.Events
{
    public class AllergensDisclaimerEventArgs : KioskEventArgs
    {
        public string Image
        {
            get;
            private set;
        }

        public string Text
        {
            get;
            private set;
        }

        public bool EnableAllergensEnchancement
        {
            get;
            private set;
        }

        public string OkButtonText
        {
            get;
            private set;
        }

        public string BackButtonText
        {
            get;
            private set;
        }

        public string NextButtonText
        {
            get;
            private set;
        }

        public AllergensDisclaimerEventArgs(XElement element)
        {
            // A missing enableAllergensEnhancement attribute counts as false; a present one must
            // parse as a boolean.
            this.EnableAllergensEnchancement = (bool?)element.Attribute("enableAllergensEnhancement") ?? false;
            // The Image and Text child elements must exist, since Attribute is called on them
            // directly; a missing value attribute only gives null.
            this.Image = (string)element.Element("Image").Attribute("value");
            this.Text = (string)element.Element("Text").Attribute("value");

            // Every Button descendant is checked; unknown types are ignored, a later button of the
            // same type overwrites the earlier title, and an absent type leaves its title null.
            element.Descendants("Button").ForEach((xeButton, idx) =>
            {
                switch ((string)xeButton.Attribute("type"))
                {
                    case "Back":
                        this.BackButtonText = (string)xeButton.Attribute("title");
                        break;
                    case "Next":
                        this.NextButtonText = (string)xeButton.Attribute("title");
                        break;
                    case "Ok":
                        this.OkButtonText = (string)xeButton.Attribute("title");
                        break;
                }
            });
        }
    }
}
