using static SYROTO.Common.Constants;
using SYROTO.Common.Logging;
using System;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// Carries how many characters the offer code keyboard accepts.
    /// </summary>
    public class OfferBarcodeShowEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Gets or sets the code length keyboard.
        /// </summary>
        /// <value>
        /// The code length keyboard.
        /// </value>
        public int CodeLengthKeyboard { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfferBarcodeShowEventArgs"/> class.
        /// </summary>
        /// <param name="offerElement">The offer element.  Contains a CodeLengthKeyboard.</param>
        public OfferBarcodeShowEventArgs(XElement offerElement)
        {
            try
            {
                // With no CodeLengthKeyboard element the length stays 0; the default of 4 applies
                // only when the element exists without a valid integer value.
                Int32 codeLength = 0;
                XElement codeLengthKeyboardElement = offerElement.Element(XName.Get("CodeLengthKeyboard"));
                if (codeLengthKeyboardElement != null)
                {
                    XAttribute valueAttribute = codeLengthKeyboardElement.Attribute("value");
                    if (valueAttribute != null && Int32.TryParse(valueAttribute.Value, out codeLength))
                    {
                        this.CodeLengthKeyboard = codeLength;
                    }
                    else
                    {
                        this.CodeLengthKeyboard = 4;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Error parsing an offer code lenght keyboard parameter: {0}\n\nException: {1}", offerElement.ToString(), e.ToString(), LogEventID.OFFERS_31001);
            }
        }
    }
}
