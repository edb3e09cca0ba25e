/*
 * Binds a file target element for XmlSerializer. Archive limits and naming come from attributes,
 * and the layout comes from a nested element.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Framework.Persistence.Logger
{
	[XmlRoot("target")]
	public class FileTarget : Target
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("archiveAboveSize")]
		public long ArchiveAboveSize { get; set; }

		/// <summary>
		/// A value outside the short range, such as 40000, cannot be read into this property, and
		/// deserialization fails.
		/// </summary>
		[XmlAttribute("maxArchiveFiles")]
		public short MaxArchiveFiles { get; set; }

		[XmlAttribute("archiveNumbering")]
		public string ArchiveNumbering { get; set; }

		[XmlAttribute("archiveDateFormat")]
		public string ArchiveDateFormat { get; set; }

		[XmlAttribute("fileName")]
		public string FileName { get; set; }

		[XmlElement("layout")]
		public FileLayout FileLayout { get; set; }
	}
}
