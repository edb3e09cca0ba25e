/*
 * Builds the data for an offer welcome screen from the value attributes of named child elements of
 * an offer XML element. Every child is optional, and a missing element or attribute leaves its
 * property unset. The offer name and description can fall back to the supplied promo product's
 * values. After parsing, the four display strings are forced to non-null. An exception during
 * parsing is logged, and the properties read before it are kept.
 */
using static SYROTO.Common.Constants;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities;
using System;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Events
{
    public class OfferBarcodeWelcomeEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Gets or sets the welcome message.
        /// </summary>
        /// <value>
        /// The welcome message.
        /// </value>
        public string WelcomeMessage { get; set; }

        /// <summary>
        /// Gets or sets the name of the customer.
        /// </summary>
        /// <value>
        /// The name of the customer.
        /// </value>
        public string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the name of the offer.
        /// </summary>
        /// <value>
        /// The name of the offer.
        /// </value>
        public string OfferName { get; set; }

        /// <summary>
        /// Gets or sets the offer description.
        /// </summary>
        /// <value>
        /// The offer description.
        /// </value>
        public string OfferDescription { get; set; }

        public string OfferID { get; set; }
        public string CustomerID { get; set; }
        public string IsOfferApplied { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfferBarcodeWelcomeEventArgs"/> class.
        /// </summary>
        /// <param name="offerElement">The offer element.  Contains a WelcomeMessage, CustomerName, OfferName and OfferDescription.</param>
        /// <param name="offerPromoProduct">The offer promo product.</param>
        public OfferBarcodeWelcomeEventArgs(XElement offerElement, OfferPromotionActiveMode.GlobalPromoProduct offerPromoProduct)
        {
            // All seven lookups share one try block, so an exception part way through leaves the
            // later properties unread, though the empty-string defaults after the catch still
            // apply to the four display strings.
            try
            {
                XElement welcomeMessageElement = offerElement.Element(XName.Get("WelcomeMessage"));
                if (welcomeMessageElement != null)
                {
                    XAttribute valueAttribute = welcomeMessageElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.WelcomeMessage = valueAttribute.Value;
                    }
                }

                XElement customerNameElement = offerElement.Element(XName.Get("CustomerName"));
                if (customerNameElement != null)
                {
                    XAttribute valueAttribute = customerNameElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.CustomerName = valueAttribute.Value;
                    }
                }

                XElement offerNameElement = offerElement.Element(XName.Get("OfferName"));
                if (offerNameElement != null)
                {
                    XAttribute valueAttribute = offerNameElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.OfferName = valueAttribute.Value;
                    }
                    // The fallback runs only inside this branch. It needs an OfferName element
                    // whose value is missing or empty, and a promo product with a non-empty Name.
                    // If the OfferName element itself is absent, OfferName ends as an empty string
                    // rather than the product name.
                    if (offerPromoProduct != null && string.IsNullOrEmpty(this.OfferName) && !string.IsNullOrEmpty(offerPromoProduct.Name))
                    {
                        this.OfferName = offerPromoProduct.Name;
                    }
                }

                XElement offerDescriptionElement = offerElement.Element(XName.Get("OfferDescription"));
                if (offerDescriptionElement != null)
                {
                    XAttribute valueAttribute = offerDescriptionElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.OfferDescription = valueAttribute.Value;
                    }
                    // This follows the same rule as the name. ShortDescription is used only when
                    // the OfferDescription element exists but gives no value. For example,
                    // value="" with ShortDescription "2 for 1" yields "2 for 1".
                    if (offerPromoProduct != null && string.IsNullOrEmpty(this.OfferDescription) && !string.IsNullOrEmpty(offerPromoProduct.ShortDescription))
                    {
                        this.OfferDescription = offerPromoProduct.ShortDescription;
                    }
                }

                // OfferID, CustomerID and IsOfferApplied get no default below, so they stay null
                // when their element or attribute is missing. IsOfferApplied is kept as raw text
                // and is not parsed to bool.
                XElement offerIdElement = offerElement.Element(XName.Get("OfferID"));
                if (offerIdElement != null)
                {
                    XAttribute valueAttribute = offerIdElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.OfferID = valueAttribute.Value;
                    }
                }
                XElement customerIdElement = offerElement.Element(XName.Get("CustomerID"));
                if (customerIdElement != null)
                {
                    XAttribute valueAttribute = customerIdElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.CustomerID = valueAttribute.Value;
                    }
                }
                XElement isOfferAppliedElement = offerElement.Element(XName.Get("IsOfferApplied"));
                if (isOfferAppliedElement != null)
                {
                    XAttribute valueAttribute = isOfferAppliedElement.Attribute("value");
                    if (valueAttribute != null)
                    {
                        this.IsOfferApplied = valueAttribute.Value;
                    }
                }
            }
            catch (Exception e)
            {
                // The offer XML and the exception text are logged, and the exception is not
                // rethrown, so construction continues to the defaults below.
                LogHelper.Log.ErrorFormat("Error parsing an offer barcode welcome message: {0}\n\nException: {1}", offerElement.ToString(), e.ToString(), LogEventID.OFFERS_31001);
            }

            // These checks turn null into empty strings, so the four display strings are non-null
            // when the constructor finishes, whether their element was absent or parsing stopped
            // early.
            if (this.WelcomeMessage == null)
            {
                this.WelcomeMessage = string.Empty;
            }
            if (this.CustomerName == null)
            {
                this.CustomerName = string.Empty;
            }
            if (this.OfferName == null)
            {
                this.OfferName = string.Empty;
            }
            if (this.OfferDescription == null)
            {
                this.OfferDescription = string.Empty;
            }
        }
    }
}
