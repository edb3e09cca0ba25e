using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Class that represents microkernel inventory.
	/// </summary>
	[Serializable]
	[DataContract]
	public class ProductInformation {
		/// <summary>
		/// Initializes a new instance of the <see cref="ProductInformation"/> class.
		/// </summary>
		public ProductInformation() {
			// Starts as an empty array rather than null, so an inventory with no plugins can be
			// enumerated safely.
			Plugins = new PluginInformation[0];
		}

		/// <summary>
		/// Gets or sets the product version.
		/// </summary>
		/// <value>The product version.</value>
		[DataMember]
		[JsonConverter(typeof(VersionConverter))]
		public Version ProductVersion { get; set; }

		/// <summary>
		/// Gets or sets the microkernel version.
		/// </summary>
		/// <value>The microkernel version.</value>
		[DataMember]
		[JsonConverter(typeof(VersionConverter))]
		public Version MicrokernelVersion { get; set; }

		/// <summary>
		/// Gets or sets the plugins.
		/// </summary>
		/// <value>The plugins.</value>
		[DataMember]
		public PluginInformation[] Plugins { get; set; }
	}
}
