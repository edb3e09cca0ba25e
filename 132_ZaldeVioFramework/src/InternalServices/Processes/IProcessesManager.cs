/*
 * Reports process ids for the microkernel, the database server and plugin hosts, and restarts a
 * process by id.
 */
namespace ZaldeVio.Framework.InternalServices.Processes
{
    using System.Collections.Generic;

    public interface IProcessesManager
    {
        int MicrokernelProcessId { get; }

        int DatabaseServerProcessId { get; }

        IEnumerable<PluginHostProcess> PluginHostProcesses { get; }

        void RestartProcess(int processId);
    }
}
