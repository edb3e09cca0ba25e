/*
 * Provides IProcess objects for the current process, or looks one up by name or id.
 */
using ZaldeVio.Contracts.SystemMonitor.Model.Services;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Factories
{
    public interface IProcessFactory
    {
        IProcess GetCurrentProcess();
        IProcess GetProcess(string name);
        IProcess GetProcess(int id);
    }
}
