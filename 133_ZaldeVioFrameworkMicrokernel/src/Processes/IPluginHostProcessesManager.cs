/*
 * Looks up plugin host processes by name and enumerates all of them.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IPluginHostProcessesManager
    {
        IPluginHostProcess this[string name] { get; }
        IEnumerable<IPluginHostProcess> Processes { get; }
    }
}
