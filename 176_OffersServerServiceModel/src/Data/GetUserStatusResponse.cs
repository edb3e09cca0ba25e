/*
 * Reply with three status flags for a user: registered, confirmed and unsubscribed; each reads
 * false when absent.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class GetUserStatusResponse
    {
        [DataMember(Name="registered")]
        public bool Registered { get; set; }

        [DataMember(Name = "confirmed")]
        public bool Confirmed { get; set; }

        [DataMember(Name = "unsubscribed")]
        public bool Unsubscribed { get; set; } 
    }
}
