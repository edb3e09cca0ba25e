/*
 * Request pairing a session id with a promotion template given as raw XML text, not parsed here.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class CreatePromotionTemplateArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "templateXml")]
        public string TemplateXml { get; set; }
    }
}
