/*
 * Data contract for a marketing email request: a session, the recipient customer IDs, a subject
 * with text and HTML bodies, and four opt-in flags.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data {

    [DataContract]
    public class SendMarketingEmailArguments {

        [DataMember(Name = "sessionId")]
        public String SessionId { get; set; }

        /// <summary>
        /// The opt-in flags are non-nullable, so an unset flag is serialized as false rather than
        /// left out.
        /// </summary>
        [DataMember(Name = "optInForSurveys")]
        public Boolean OptInForSurveys { get; set; }

        [DataMember(Name = "optInForProgramChanges")]
        public Boolean OptInForProgramChanges { get; set; }

        [DataMember(Name = "optInForContests")]
        public Boolean OptInForContests { get; set; }

        [DataMember(Name = "optInForOtherMarketingMessages")]
        public Boolean OptInForOtherMarketingMessages { get; set; }

        [DataMember(Name = "customerIds")]
        public Int32[] CustomerIds { get; set; }

        [DataMember(Name = "emailSubject")]
        public String EmailSubject { get; set; }

        [DataMember(Name = "emailBodyText")]
        public String EmailBodyText { get; set; }

        [DataMember(Name = "emailBodyHtml")]
        public String EmailBodyHtml { get; set; }
    }
}
