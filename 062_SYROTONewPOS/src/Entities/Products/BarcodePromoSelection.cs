/*
 * Builds a barcode promotion selection from a promotion element and a '|'-separated string of
 * button texts. It reads the promotion name and the listed products through
 * MealSelection.Product.FromPromotion, then picks the cancel and back buttons from the split
 * texts. Any exception during parsing is caught and logged, leaving whatever properties were set
 * up to that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using SYROTO.Common;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Entities.Products
{
    public class BarcodePromoSelection
    {
        public List<MealSelection.Product> Products { get; set; }
        public BarcodePromoSelectionButton CancelButton { get; set; }
        public BarcodePromoSelectionButton BackButton { get; set; }

        public string Name { get; set; }

        public BarcodePromoSelection(XElement promoElement, string buttonDefinitions)
        {
            try
            {
                XAttribute nameAttr = promoElement.Attribute("name");

                if (nameAttr != null)
                    this.Name = nameAttr.Value;

                var productsElement = promoElement.Element("Products");
                if (productsElement != null)
                    this.Products = productsElement.Elements("Product").Select(MealSelection.Product.FromPromotion).ToList();

                // Each text keeps its position as Index. Only a split into exactly three parts is
                // used: "OK|Cancel|Back" makes Cancel index 1 and Back index 2, and the first
                // entry is not stored. Any other count leaves both buttons null and logs a
                // warning.
                var buttonList = buttonDefinitions.Split('|').Select((b, index) => new BarcodePromoSelectionButton() { Text = b, Index = index }).ToList();
                if (buttonList.Count == 3)
                {
                    this.CancelButton = buttonList[1];
                    this.BackButton = buttonList[2];
                }
                else
                {
                    LogHelper.Log.WarnFormat("Didn't get 'OK', 'Cancel', and 'Retour' button definitions as expected. Got: '{0}'", buttonDefinitions, LogEventID.POS_CONFIG_GENERAL_ERROR);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a barcode promotion selection message: {0}", ex.ToString(), LogEventID.POS_SYSTEM_APPLICATION_ERROR);
            }
        }

        public class BarcodePromoSelectionButton
        {
            public string Text { get; set; }
            public int Index { get; set; }
        }
    }
}
