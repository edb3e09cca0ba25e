/*
 * Writes one trace entry for a plugin: time stamp, content, source file path and line.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Tracing
{
    public interface IPluginTraceWriter
    {
        void Write(
            Guid pluginId,
            DateTime timeStamp,
            string content,
            string sourceFilePath,
            int sourceLineNumber);
    }
}
