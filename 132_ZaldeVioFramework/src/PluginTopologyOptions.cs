using System;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Class that represents the topology options of a plugin.
	/// </summary>
	[Serializable]
	public class PluginTopologyOptions {
		/// <summary>
		/// Initializes a new instance of the <see cref="PluginTopologyOptions"/> class.
		/// </summary>
		/// <param name="shouldRunWhenDemoted">Whether the plugin should run when demoted.</param>
		/// <param name="shouldReplicateWhenFailover">Whether the plugin should replicate on failover.</param>
		/// <param name="loadSingleInstance">Whether a single instance of the plugin should be loaded.</param>
		public PluginTopologyOptions(
			bool shouldRunWhenDemoted = false,
			bool shouldReplicateWhenFailover = true,
			bool loadSingleInstance = false) {
			// By default a plugin does not run when demoted, does replicate on failover, and may
			// load more than one instance.
			ShouldRunWhenDemoted = shouldRunWhenDemoted;
			ShouldReplicateWhenFailover = shouldReplicateWhenFailover;
			LoadSingleInstance = loadSingleInstance;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the plugin should run when demoted.
		/// </summary>
		public bool ShouldRunWhenDemoted { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the plugin should replicate on failover.
		/// </summary>
		public bool ShouldReplicateWhenFailover { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a single instance of the plugin should be loaded.
		/// </summary>
		public bool LoadSingleInstance { get; set; }

		/// <summary>
		/// Gets or sets the service logical name.
		/// </summary>
		public string ServiceLogicalName { get; set; }

		/// <summary>
		/// Gets or sets the alias.
		/// </summary>
		public string Alias { get; set; }
	}
}
