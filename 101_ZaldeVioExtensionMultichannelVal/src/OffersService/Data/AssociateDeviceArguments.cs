namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments for AssociateDevice operation.
    /// </summary>
    [DataContract]
    public class AssociateDeviceArguments
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "sessionId", IsRequired = true)]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the device token.
        /// </summary>
        [DataMember(Name = "deviceToken", IsRequired = true)]
        public string DeviceToken { get; set; }

        /// <summary>
        /// Gets or sets the operating system of the device.
        /// </summary>
        [DataMember(Name = "deviceOperatingSystem", IsRequired = true)]
        public DeviceOperatingSystem DeviceOperatingSystem { get; set; }

        /// <summary>
        /// Gets or sets DeviceOperationgSystem.ToString()
        /// <para />
        /// WCF (from .NET 4.0) didn't allow serialization of enums - hence this property
        /// <para />
        /// For more details, see: http://social.msdn.microsoft.com/Forums/en-US/wcf/thread/b3b7ff9c-d30c-4841-85d3-fe67e18542a8
        /// </summary>
        public string DeviceOperatingSystemName
        {
            // Not a DataMember, so DataContractSerializer never writes or reads this property. It
            // only mirrors DeviceOperatingSystem as its enum name.
            get { return this.DeviceOperatingSystem.ToString(); }
            // Enum.Parse is case-sensitive here. It throws ArgumentNullException on null and
            // ArgumentException on an empty or unknown name. A numeric string such as "1" is
            // accepted as the underlying value.
            set { this.DeviceOperatingSystem = (DeviceOperatingSystem)System.Enum.Parse(typeof(DeviceOperatingSystem), value); }
        }
    }
}
