using SYROTO.NewPOS.Common;
using System;
using System.Xml.Linq;
using static SYROTO.Common.Constants;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for displaying an error message in the offer barcode application.  Contains an ErrorMessage.
    /// </summary>
    public class OfferBarcodeErrorEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfferBarcodeErrorEventArgs"/> class.
        /// </summary>
        /// <param name="offerElement">The offer element.  Contains an ErrorMessage.</param>
        public OfferBarcodeErrorEventArgs(XElement offerElement)
        {
            // Any parse failure is logged and the translated generic message is used, so the popup
            // always has text.
            try
            {
                XElement errorMessageElement = offerElement.Element(XName.Get("ErrorMessage"));
                if (errorMessageElement != null)
                {
                    XAttribute valueAttribute = errorMessageElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.ErrorMessage = valueAttribute.Value;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Error parsing an offer barcode error message: {0}\n\nException: {1}", offerElement.ToString(), e.ToString(), LogEventID.OFFERS_31001);
            }

            // Covers a missing element, a missing value attribute and an exception alike.
            if (this.ErrorMessage == null)
            {
                this.ErrorMessage = FormatHelper.Translate_I18N(I18NKeys.OFFERS_GENERIC);
            }
        }
    }
}
