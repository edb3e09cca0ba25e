/*
 * Per-plugin trace that starts disabled and, while IsEnabled is true, forwards each write to its
 * writer with the plugin id and the current UTC time.
 */
using System;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Framework.Microkernel.Tracing
{
    /// <summary>
    /// Serializable, so instances can be passed across AppDomain boundaries by value.
    /// </summary>
    [Serializable]
    public class PluginTrace : ITrace
    {
        private readonly Guid _pluginId;
        private readonly IPluginTraceWriter _pluginTraceWriter;

        public PluginTrace(Guid pluginId, IPluginTraceWriter pluginTraceWriter )
        {
            _pluginId = pluginId;
            _pluginTraceWriter = pluginTraceWriter;
        }

        /// <summary>
        /// This is the flag that PluginTraceController sets and clears inside the plugin's domain.
        /// </summary>
        public bool IsEnabled { get; set; }

        public void Write(string content, string sourceFilePath = "", int sourceLineNumber = 0)
        {
            if (IsEnabled == true)
            {
                _pluginTraceWriter.Write(_pluginId, DateTime.UtcNow, content, sourceFilePath, sourceLineNumber);
            }
        }
    }
}
