#region Using

using System.Linq;
using System.Xml.Linq;
using SYROTO.Common.Extensions;
using SYROTO.NewPOS.Entities;

#endregion

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// Display nutritional information event arguments
    /// </summary>
    public class NutritionalOptionsEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Nutritional option attributes
        /// </summary>
        public NutritionalOptions NutritionOptions { get; private set; }

        /// <summary>
        /// Title for closing
        /// </summary>
        public string CloseButtonTitle { get; private set; }

        /// <summary>
        /// Title for allergen button
        /// </summary>
        public string ActivateAllergenAlertsButtonTitle { get; private set; }

        /// <summary>
        /// Title for add To cart
        /// </summary>
        public string AddToCartButtonTitle { get; private set; }

        /// <summary>
        /// Nutritional options constructor
        /// </summary>
        public NutritionalOptionsEventArgs(XElement xeEvent)
        {
            // SingleOrDefault throws if the event holds more than one Products element; with none,
            // null is passed to NutritionalOptions.
            NutritionOptions = new NutritionalOptions(xeEvent.Descendants("Products").SingleOrDefault());

            xeEvent.Descendants("Button").ForEach(xeButton =>
            {
                string type = (string) xeButton.Attribute("type");

                // Unknown or missing button types are ignored; if a type repeats, the last title
                // wins.
                switch (type)
                {
                    case "Close":
                        CloseButtonTitle = (string) xeButton.Attribute("title");
                        break;

                    case "ActivateAllergenAlerts":
                        ActivateAllergenAlertsButtonTitle = (string) xeButton.Attribute("title");
                        break;

                    case "AddToCart":
                        AddToCartButtonTitle = (string) xeButton.Attribute("title");
                        break;
                }
            });
        }
    }
}
