/*
 * Request tying a promotion to a list of users within a local validity window, with an optional
 * restaurant list.
 */
using System;
using System.Runtime.Serialization;
namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class AssociateOfferArguments
    {
        [DataMember(Name = "sessionId", IsRequired = true)]
        public string SessionId { get; set; }

        [DataMember(Name = "promotionId", IsRequired = true)]
        public long PromotionId { get; set; }

        [DataMember(Name = "userIds")]
        public int[] UserIds { get; set; }

        [DataMember(Name = "localValidFrom")]
        public DateTime LocalValidFrom { get; set; }

        [DataMember(Name = "localValidThru")]
        public DateTime LocalValidThru { get; set; }

        /// <summary>
        /// The ushort type limits the threshold to 0–65535 minutes, and a missing value
        /// deserializes as 0.
        /// </summary>
        [DataMember(Name = "thresholdMinutes")]
        public ushort ThresholdMinutes { get; set; } 

        /// <summary>
        /// Left out of the output entirely when null.
        /// </summary>
        [DataMember(Name = "restaurants", IsRequired = false, EmitDefaultValue = false)]
        public int[] Restaurants { get; set; } 
    }
}
