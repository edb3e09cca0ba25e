/*
 * Request for a marketing email to listed customer ids, with a subject, plain-text and HTML
 * bodies, and four opt-in category flags.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class SendMarketingEmailArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Absent flags arrive as false; no member in this type is marked required.
        /// </summary>
        [DataMember(Name = "optInForSurveys")]
        public bool OptInForSurveys { get; set; } 
  
        [DataMember(Name = "optInForProgramChanges")]
        public bool OptInForProgramChanges { get; set; } 

        [DataMember(Name = "optInForContests")]
        public bool OptInForContests { get; set; }

        [DataMember(Name = "optInForOtherMarketingMessages")]
        public bool OptInForOtherMarketingMessages { get; set; }

        [DataMember(Name = "customerIds")]
        public int[] CustomerIds { get; set; }

        [DataMember(Name = "emailSubject")]
        public string EmailSubject { get; set; }

        [DataMember(Name = "emailBodyText")]
        public string EmailBodyText { get; set; }

        /// <summary>
        /// Text and HTML bodies are separate members, and either may be null when omitted.
        /// </summary>
        [DataMember(Name = "emailBodyHtml")]
        public string EmailBodyHtml { get; set; }
    }
}
