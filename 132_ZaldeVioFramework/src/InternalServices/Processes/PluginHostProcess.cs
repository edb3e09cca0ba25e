/*
 * Pairs an operating-system process id with the plugin instances it hosts.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.InternalServices.Processes
{
	[Serializable]
	public class PluginHostProcess
	{
		public int ProcessId { get; set; }
		public IEnumerable<PluginMonitorInfo> PluginInstances { get; set; }
	}
}
