/*
 * Registration reply holding a session id and a flag telling whether the account is confirmed.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class RegisterUserResponse
    {
        [DataMember(Name="sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "confirmed")]
        public bool Confirmed { get; set; } 
    }
}
