/*
 * Reads the allergen alert screen from XML: title and subtitle text, one Allergen per Allergen
 * descendant, and the titles of the Cancel and ActivateAlert buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common.Extensions;
using SYROTO.NewPOS.Common;

namespace SYROTO.NewPOS.Events
{
    public class AllergensSignalScreenEventArgs
    {
        public string Title { get; private set; }
        public string Subtitle { get; private set; }
        public IEnumerable<Allergen> Allergens { get; private set; }
        public string CancelButtonTitle { get; private set; }
        public string ActivateAlertButtonTitle { get; private set; }

        public AllergensSignalScreenEventArgs(XElement xeEvent)
        {
            // Casting the element gives its text content, or null when the element is missing.
            this.Title = (string)xeEvent.Element("Title");
            this.Subtitle = (string)xeEvent.Element("Subtitle");

            // ToArray parses the allergens once, so enumerating Allergens later does not rebuild
            // the objects.
            this.Allergens = (from xeAllergen in xeEvent.Descendants("Allergen")
                              select new Allergen(xeAllergen)).ToArray();
            // Only "Cancel" and "ActivateAlert" types are kept; when several buttons share a type,
            // the last one wins.
            xeEvent.Descendants("Button").ForEach(xeButton =>
            {
                switch ((string)xeButton.Attribute("type"))
                {
                    case "Cancel":
                        this.CancelButtonTitle = (string)xeButton.Attribute("title");
                        break;
                    case "ActivateAlert":
                        this.ActivateAlertButtonTitle = (string)xeButton.Attribute("title");
                        break;
                }
            });
        }

        /// <summary>
        /// One allergen entry as read from its element attributes.
        /// </summary>
        public class Allergen
        {
            public string Name { get; private set; }
            public string Title { get; private set; }
            public string ImageKey { get; private set; }
            public bool IsSelected { get; private set; }

            public Allergen(XElement xeAllergen)
            {
                this.Name = (string)xeAllergen.Attribute("name");
                this.Title = (string)xeAllergen.Attribute("title");
                this.ImageKey = (string)xeAllergen.Attribute("imageKey");
                // The non-nullable bool cast requires isSelected to be present and valid; a
                // missing attribute throws, unlike the string attributes, which become null.
                this.IsSelected = (bool)xeAllergen.Attribute("isSelected");
            }
        }
    }
}
