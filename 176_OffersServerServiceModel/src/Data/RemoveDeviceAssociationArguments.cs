/*
 * Request identifying a device by token and operating system, both required, with no session id.
 */
using System.Runtime.Serialization;
using System;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class RemoveDeviceAssociationArguments
    {
        [DataMember(Name = "deviceToken", IsRequired = true)]
        public string DeviceToken { get; set; }

        [DataMember(Name = "deviceOperatingSystem", IsRequired = true)]
        public DeviceOperatingSystem DeviceOperatingSystem { get; set; }

        /// <summary>
        /// Not serialized; Enum.Parse here is case-sensitive, throws on null or unknown names, and
        /// accepts numeric strings even if undefined.
        /// </summary>
        public string DeviceOperatingSystemName
        {
            get { return DeviceOperatingSystem.ToString(); }
            set { this.DeviceOperatingSystem = (DeviceOperatingSystem)Enum.Parse(typeof(DeviceOperatingSystem), value); }
        }
    }
}
