using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Class that represents a plugin information.
	/// </summary>
	[Serializable]
	[DataContract]
	public class PluginInformation {
		/// <summary>
		/// Initializes a new instance of the <see cref="PluginInformation"/> class.
		/// </summary>
		public PluginInformation() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginInformation"/> class.
		/// </summary>
		/// <param name="pluginDescriptor">The plugin descriptor.</param>
		public PluginInformation(PluginDescriptor pluginDescriptor) {
			// Only the short name and the version are copied from the descriptor.
			Name = pluginDescriptor.ShortName;
			Version = pluginDescriptor.Version;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		public String Name { get; set; }

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
		[DataMember]
		[JsonConverter(typeof(VersionConverter))]
		public Version Version { get; set; }
	}
}
