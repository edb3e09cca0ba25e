using SYROTO.Common;
using static SYROTO.Common.Constants;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities.Products;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs used for popup screens, which are generally shown on top of a product on the cook screens.
    /// </summary>
    public class PopupEventArgs : KioskEventArgs
    {
        public List<InvalidProduct> InvalidProducts { get; set; }

        public string Title { get; set; }
        /// <summary>
        /// A string which explains the consequences of an action which has caused the popup to be shown.
        /// For example, "This column is out of the product you selected." if the operator tried to add
        /// out-of-stock product to a column where all products are in the same grill station.
        /// </summary>
        public string Text { get; set; }

        public string WelcomeText { get; set; }

        public AnalyticsEventArgs AnalyticsInfo { get; set; }

        /// <summary>
        /// A missing Title, Text or WelcomeText attribute becomes an empty string, and a null
        /// analyticsInfo passes null to FromJson.
        /// </summary>
        public PopupEventArgs(XElement element, XElement analyticsInfo)
        {
            Title = element.GetAttributeValue("Title", "").TranslateSymbols();
            AnalyticsInfo = AnalyticsEventArgs.FromJson(analyticsInfo != null ? analyticsInfo.Value : null, null, null);
            Text = element.GetAttributeValue("Text", "").TranslateSymbols();
            WelcomeText = element.GetAttributeValue("WelcomeText", "").TranslateSymbols();
            // Each InvalidItem child becomes one entry; with none, the list is empty, never null.
            InvalidProducts = element.Elements("InvalidItem").Select(p => new InvalidProduct(p)).ToList();
        }
    }
}
