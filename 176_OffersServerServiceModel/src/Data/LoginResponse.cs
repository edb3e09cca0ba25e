/*
 * Carries the login reply: a session id and a confirmed flag, serialized as sessionId and
 * confirmed.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace OffersServer.ServiceModel.Data
{
    #region Response Models

    [DataContract]
    public class LoginResponse
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "confirmed")]
        public bool Confirmed { get; set; }
    }

    #endregion
}
