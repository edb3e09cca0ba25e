using System;
using System.Collections.Generic;


namespace OffersServer.ServiceModel.Data
{
    /// <summary>
    /// Internal offer model. It has no data contract, so it is not a wire type.
    /// </summary>
    public class OfferInfo
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OfferInfo()
        {
            // Starts with an empty list, so readers need not check for null.
            this.Parameters = new List<ParameterInfo>();
        } 

        /// <summary>
        /// Gets or sets the <see cref="Offer"/>'s identifier.
        /// </summary> 
        public long Id { get; set; }

        public DateTime LastModification { get; set; }

        public DateTime LocalValidFrom { get; set; }

        public DateTime LocalValidThru { get; set; }

        /// <summary>
        /// Type of the <see cref="Offer"/> can be either plastic or electronic or any of the descendants of each.
        /// </summary> 
        public string OfferType { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Promotion"/>'s identifier.
        /// </summary> 
        public long PromotionId { get; set; }

        /// <summary>
        /// Long description of the <see cref="Offers"/>.
        /// </summary> 
        public string LongDescription { get; set; }

        /// <summary>
        /// Shot description of the offer.
        /// </summary>  
        public string ShortDescription { get; set; }  

        /// <summary>
        /// Virtual, so a subclass may override it.
        /// </summary>
        public virtual List<ParameterInfo> Parameters { get; set; }

        /// <summary>
        /// The settings xml
        /// </summary> 
        public string PromotionXml { get; set; }

        /// <summary>
        /// Indicates whether an offer has been selected
        /// </summary> 
        public bool Selected { get; set; }

        /// <summary>
        /// Valid Threshold minutes
        /// </summary> 
        public ushort ThresholdMinutes { get; set; }
 
        /// <summary>
        /// List of restaurants where the promotion has been selected.
        /// </summary>
        public int[] ParticipantRestaurants { get; set; }  
    }
}
