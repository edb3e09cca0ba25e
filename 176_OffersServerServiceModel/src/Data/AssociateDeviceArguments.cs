/*
 * Request linking a device token and operating system to a session; all three wire members are
 * required, so deserialization fails if any is absent.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class AssociateDeviceArguments
    {
        [DataMember(Name="sessionId", IsRequired=true)]
        public string SessionId { get; set; }

        [DataMember(Name="deviceToken", IsRequired = true)]
        public string DeviceToken { get; set; }

        [DataMember(Name="deviceOperatingSystem", IsRequired = true)]
        public DeviceOperatingSystem DeviceOperatingSystem { get; set; }

        /// <summary>
        /// Not serialized; the setter's Enum.Parse is case-sensitive and throws on null or an
        /// unknown name.
        /// </summary>
        public string DeviceOperatingSystemName
        {
            get { return DeviceOperatingSystem.ToString(); }
            set { this.DeviceOperatingSystem = (DeviceOperatingSystem)Enum.Parse(typeof(DeviceOperatingSystem), value); }
        }
    }
}
