/*
 * Defines the XML-serialized settings of the applications plugin, with primary and backup
 * directory paths, a list of applications and two credential sets. The constructor creates every
 * child object and the list. Members missing from the XML therefore stay as empty defaults instead
 * of null.
 */
#region using

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;

#endregion

namespace BribeRix.Provisioning.Windows.Plugins.Applications.Xml
{
	[XmlRoot("applications")]
	public class Applications : ActivePlugin, IDeepCloneable<Applications>
	{
		/// <summary>
		/// Apps and both Credentials objects are copied. Directories is shared with the original,
		/// so edits to it through the clone show in both.
		/// </summary>
		public Applications DeepClone()
		{
			return new Applications
			{
				Path = Path,
				Position = Position,
				Critical = Critical,
				Directories = Directories,
				Apps = Apps.Select(app => app.DeepClone()).ToList(),
				PrimaryCredentials = PrimaryCredentials?.DeepClone(),
				BackupCredentials = BackupCredentials?.DeepClone()
			};
		}

	    #region Properties

	    [XmlElement("directories")]
        public Directories Directories { get; set; }

        /// <summary>
        /// Serializes as an applications element that contains one application element per entry.
        /// </summary>
        [XmlArrayItem("application", Type = typeof(Application))]
        [XmlArray("applications")]
        public List<Application> Apps { get; set; }
	    /// <summary>
	    /// Written under the element name storeController rather than the property name.
	    /// </summary>
	    [XmlElement("storeController")]
	    public Credentials PrimaryCredentials { get; set; }
        [XmlElement("backupCredentials")]
	    public Credentials BackupCredentials { get; set; }
	    /// <summary>
	    /// Neither flag is read from or written to XML, so both are false after deserialization.
	    /// </summary>
	    [XmlIgnore]
	    public bool UseCredentialsWithPrimary { get; set; }
        [XmlIgnore]
        public bool UseCredentialsWithBackup { get; set; }
	    #endregion
		#region constructor

        public Applications()
        {
            Directories = new Directories();
            Apps = new List<Application>();
            PrimaryCredentials = new Credentials();
            BackupCredentials = new Credentials();
        }

	    #endregion
    }

    /// <summary>
    /// Both paths are stored as attributes on the directories element and are null when those
    /// attributes are absent.
    /// </summary>
    public class Directories
    {
        [XmlAttribute("primary")]
        public string Primary { get; set; }
        [XmlAttribute("backup")]
        public string Backup { get; set; }
    }
}
