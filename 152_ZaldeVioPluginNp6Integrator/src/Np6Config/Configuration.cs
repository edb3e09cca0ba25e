/*
 * Describes the XML root element Configuration for XmlSerializer: imports and type attributes,
 * plus a Sections wrapper holding Section items.
 */
using System;
using System.Xml.Serialization;

namespace ZaldeVio.Plugin.Np6Integrator.Np6Config
{
	[XmlRoot("Configuration")]
	public class Configuration
	{
		[XmlAttribute("imports")]
		public string Imports { get; set; }

		[XmlAttribute("type")]
		public string Type { get; set; }

		[XmlArrayItem]
		public Section[] Sections { get; set; }
	}
}
