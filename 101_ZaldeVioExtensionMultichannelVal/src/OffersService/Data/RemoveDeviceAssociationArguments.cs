namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments for RemoveDeviceAssociation operation.
    /// </summary>
    [DataContract]
    public class RemoveDeviceAssociationArguments
    {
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
            // Not a DataMember, so it is not serialized. It only exposes the enum name of
            // DeviceOperatingSystem.
            get { return this.DeviceOperatingSystem.ToString(); }
            // Case-sensitive parse. It throws on null, empty or unknown names, and accepts numeric
            // strings as raw values.
            set { this.DeviceOperatingSystem = (DeviceOperatingSystem)System.Enum.Parse(typeof(DeviceOperatingSystem), value); }
        }
    }
}
