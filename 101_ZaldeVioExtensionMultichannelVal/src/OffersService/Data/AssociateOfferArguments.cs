namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments for the AssociateOffer operation. Restaurants is left off the wire when
    /// null, and ThresholdMinutes, being a ushort, is limited to 0..65535.
    /// </summary>
    [DataContract]
    public class AssociateOfferArguments
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "sessionId", IsRequired = true)]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the promotion to create the offer from.
        /// </summary>
        [DataMember(Name = "promotionId", IsRequired = true)]
        public long PromotionId { get; set; }

        /// <summary>
        /// Gets or sets the user id array.
        /// </summary>
        [DataMember(Name = "userIds")]
        public int[] UserIds { get; set; }

        /// <summary>
        /// Gets or sets the offer validity start time.
        /// </summary>
        [DataMember(Name = "localValidFrom")]
        public DateTime LocalValidFrom { get; set; }

        /// <summary>
        /// Gets or sets the offer validity end time.
        /// </summary>
        [DataMember(Name = "localValidThru")]
        public DateTime LocalValidThru { get; set; }

        /// <summary>
        /// Gets or sets the threshold in minutes that this offer is valid for a plus X - Y threshold (never negative values).
        /// </summary>
        [DataMember(Name = "thresholdMinutes")]
        public ushort ThresholdMinutes { get; set; }

        /// <summary>
        /// Gets or sets an array of restaurants.
        /// </summary>
        [DataMember(Name = "restaurants", IsRequired = false, EmitDefaultValue = false)]
        public int[] Restaurants { get; set; }
    }
}
