using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data {

    /// <summary>
    /// SessionId is required on the wire: a body without "sessionId" fails to deserialize, while
    /// "reasons" may be left out and stays null.
    /// </summary>
    [DataContract]
    public class SetUnsubscribeReasonsArguments {

        /// <summary>
        /// The user's session identifier
        /// </summary>
        [DataMember(Name = "sessionId", IsRequired = true)]
        public String SessionId { get; set; }

        /// <summary>
        /// The reasons for why the user wants to unsubscribe for notifications for valleRo
        /// </summary>
        [DataMember(Name = "reasons", IsRequired = false)]
        public UnsubscribeReasons Reasons { get; set; }
    }
}
