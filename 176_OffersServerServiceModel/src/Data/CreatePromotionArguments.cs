/*
 * Request for building a promotion from a template id plus name/value parameters, texts, an image
 * and an offer type; only offerType is marked required on the wire.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class CreatePromotionArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "templateId")]
        public long TemplateId { get; set; }

        [DataMember(Name = "parameters")]
        public IDictionary<string, string> Parameters { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "shortDescription")]
        public string ShortDescription { get; set; }

        [DataMember(Name = "longDescription")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Carries the image as Base64 text in a plain string; nothing here decodes or checks it.
        /// </summary>
        [DataMember(Name = "imageBase64")]
        public string ImageBase64 { get; set; }

        /// <summary>
        /// Omitted from the output when null, and left null when absent on input.
        /// </summary>
        [DataMember(Name = "restaurants", IsRequired = false, EmitDefaultValue = false)]
        public int[] Restaurants { get; set; }

        /// <summary>
        /// Deserialization fails when offerType is missing, but an empty string still passes.
        /// </summary>
        [DataMember(Name = "offerType", IsRequired = true)]
        public string OfferType { get; set; }

        [DataMember(Name="notificationTextData")]
        public string NotificationTextData { get; set; }

        [DataMember(Name="emailTextData")]
        public string EmailTextData { get; set; }  
    }
}
