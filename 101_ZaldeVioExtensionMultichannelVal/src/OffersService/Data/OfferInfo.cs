namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System;
    using System.Collections.Generic;

    using ZaldeVio.Contracts.PosContracts.Offers;

    /// <summary>
    /// Encapsulates the detailed information about an offer (normally, more than an OfferItem contains).
    /// </summary>
    public class OfferInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OfferInfo"/> class.
        /// </summary>
        public OfferInfo()
        {
            // Guarantees Parameters is non-null for newly constructed instances. It is still
            // settable, so callers may assign null.
            this.Parameters = new List<ParameterInfo>();
        }

        /// <summary>
        /// Gets or sets the ID of this offer.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the type of this offer. Constant for a single instance of the service (which
        /// instance is defined by the selected TypeName in the configuration file).
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// Gets or sets last modification date and time.
        /// </summary>
        public DateTime LastModification { get; set; }

        /// <summary>
        /// Gets or sets the starting point of the interval when this offer is valid.
        /// </summary>
        public DateTime LocalValidFrom { get; set; }

        /// <summary>
        /// Gets or sets the ending point of the interval when this offer is valid.
        /// </summary>
        public DateTime LocalValidThru { get; set; }
        
        /// <summary>
        /// Gets or sets the offer type.
        /// </summary>
        public string OfferType { get; set; }

        /// <summary>
        /// Gets or sets the offer barcode type.
        /// </summary>
        public OfferBarcodeType OfferBarcodeType { get; set; }

        /// <summary>
        /// Gets or sets the id of the promotion that this offer is based upon. Every offer is created as an association between a
        /// {promotion + user(s)} pair in Promotions Engine.
        /// </summary>
        public long PromotionId { get; set; }

        /// <summary>
        /// Gets or sets the long description of the offer.
        /// </summary>
        public string LongDescription { get; set; }

        /// <summary>
        /// Gets or sets the short description of the offer.
        /// </summary>
        public string ShortDescription { get; set; }

        /// <summary>
        /// Gets or sets the parameters defined in the promotions XML. The parameters list gets populated
        /// only if the promotion defines them (or the <see cref="PromotionXml"/> field is set).
        /// </summary>
        public virtual List<ParameterInfo> Parameters { get; set; }

        /// <summary>
        /// Gets or sets the promotion XML associated with this promotion. If set, this field will override the
        /// <see cref="Parameters"/> and <see cref="ShortDescription"/> fields (so they're possibly discarded).
        /// </summary>
        public string PromotionXml { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates whether this offer was selected or not.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Gets or sets the offer's threshold.
        /// </summary>
        public ushort ThresholdMinutes { get; set; }

        /// <summary>
        /// Gets or sets the offer's participant restaurants (an array of restaurant ids).
        /// </summary>
        public int[] ParticipantRestaurants { get; set; }
    }
}
