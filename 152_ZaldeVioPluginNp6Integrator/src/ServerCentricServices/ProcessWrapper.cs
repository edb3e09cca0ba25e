/*
 * Exported wrapper that forwards process start and lookup by id to System.Diagnostics.Process,
 * behind an interface injected through MEF.
 */
using System.Diagnostics;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.Np6Integrator.ServerCentricServices
{
	[Export(typeof(IProcessWrapper))]
    public class ProcessWrapper : IProcessWrapper
    {
        public Process Start(string path, string args)
        {
            return Process.Start(path, args);
        }

        public Process GetProcessById(int id)
        {
            return Process.GetProcessById(id);
        }
    }
}
