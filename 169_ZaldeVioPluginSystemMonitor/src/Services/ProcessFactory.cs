using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using ZaldeVio.Contracts.SystemMonitor.Model.Factories;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;

namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    /// <summary>
    /// Looks up system processes; a process that is not running gives null.
    /// </summary>
    [Export(typeof(IProcessFactory))]
    public class ProcessFactory : IProcessFactory
    {
        public IProcess GetCurrentProcess()
        {
            return new ProcessAdapter(Process.GetCurrentProcess());
        }

        public IProcess GetProcess(string name)
        {
            var process = Process.GetProcessesByName(name).FirstOrDefault();
            return process != null ? new ProcessAdapter(process) : null;
        }

        public IProcess GetProcess(int id)
        {
            try
            {
                return new ProcessAdapter(Process.GetProcessById(id));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private class ProcessAdapter : IProcess
        {
            private readonly Process _process;

            public ProcessAdapter(Process process)
            {
                _process = process;
            }

            public int Id => _process.Id;
            public string ProcessName => _process.ProcessName;
            public long PrivateMemorySize64 => _process.PrivateMemorySize64;
            // In milliseconds, like the plugins' processor time.
            public long TotalProcessorTime => (long)_process.TotalProcessorTime.TotalMilliseconds;
        }
    }
}
