using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.BackUp.Xml
{
    /// <summary>
    /// BackUp profile.
    /// </summary>
    [XmlRoot("BackUp")]
    public class BackUp : ActivePlugin
    {
        /// <summary>
        /// Gets or sets SystemVolumeName.
        /// </summary>
        [XmlElement("volumeName")]
        public string VolumeName { get; set; }

        /// <summary>
        /// Gets or sets BackupTarget.
        /// </summary>
        [XmlElement("backUpTarget")]
        public string BackUpTarget { get; set; }

        /// <summary>
        /// Gets or sets BackupSchedule.
        /// </summary>
        [XmlElement("backUpSchedule")]
        public string BackUpSchedule { get; set; }

        /// <summary>
        /// serverBackupFeature
        /// </summary>
        [XmlElement("serverBackupFeature")]
        public bool ServerBackupFeature { get; set; }
        
        /// <summary>
        /// Gets the deep clone.
        /// </summary>
        /// <returns>DeepClone.</returns>
        public BackUp DeepClone()
        {
            // Copies all settings, including ServerBackupFeature and the inherited fields.
            return (BackUp)MemberwiseClone();
        }
    }
}
