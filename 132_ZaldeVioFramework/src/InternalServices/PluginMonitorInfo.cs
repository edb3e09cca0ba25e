using System;

namespace ZaldeVio.Framework.InternalServices
{
    /// <summary>
    /// A snapshot of one loaded plugin instance as IPluginMonitor reports it.
    /// </summary>
    [Serializable]
    public class PluginMonitorInfo
    {
        public Guid Id { get; set; }
        public string Instance { get; set; }
        public string Node { get; set; }
        public string Service { get; set; }
        public string ServiceLogicalName { get; set; }
        public string ShortName { get; set; }
        public string Alias { get; set; }
        public Version Version { get; set; }
        public string State { get; set; }
        public string WebHostPath { get; set; }
        public bool IsInQuarantine { get; set; }
        public long Memory { get; set; }
        public double Processor { get; set; }
    }
}
