/*
 * Request with a session id and separate app and email preference objects; either may be null if
 * omitted.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class SetNotificationPreferencesArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "app")]
        public NotificationsPreferencesInfo App  { get; set; }

        [DataMember(Name = "email")]
        public NotificationsPreferencesInfo Email { get; set; }
    }
}
