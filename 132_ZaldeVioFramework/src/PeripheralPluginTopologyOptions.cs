using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Class that represents the topology options of a peripheral plugin.
	/// </summary>
	[Serializable]
	public class PeripheralPluginTopologyOptions : PluginTopologyOptions {
		/// <summary>
		/// Initializes a new instance of the <see cref="PeripheralPluginTopologyOptions"/> class.
		/// </summary>
		public PeripheralPluginTopologyOptions() : base(false, true, false) {
			// Parameter keys are matched without regard to case, so "Port" and "port" name the
			// same entry.
			Parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Gets or sets the parameters.
		/// </summary>
		public IDictionary<string, string> Parameters { get; set; }
	}
}
