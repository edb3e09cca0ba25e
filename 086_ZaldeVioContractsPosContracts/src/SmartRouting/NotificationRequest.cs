/*
 * Request for ISmartRouting.ProcessNotification, holding a short id and a notification type.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    [Serializable]
    [XmlRoot(ElementName = "NotificationRequest")]
    [DataContract(Name = "NotificationRequest")]
    public class NotificationRequest
    {
        public NotificationRequest()
        {
            // Same truncation as in CommandRequest: only the low 16 bits of the tick count
            // survive, so ids repeat.
            Id = (UInt16)DateTime.Now.Ticks;

        }

        [DataMember (Name = "id")]
        public UInt16 Id { get; set; }
        
        [DataMember(Name = "type")]
        public NotificationRequestType Type { get; set; }    
    }

    /// <summary>
    /// Represents the available NotificationRequestType that occurs when a notification request is made.
    /// </summary>
    public enum NotificationRequestType
    {
        /// <summary>
        /// This is the only member and has value 0, so an unset Type is Activate.
        /// </summary>
        Activate
    }
}
