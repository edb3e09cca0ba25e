/*
 * Supplies the current SystemInformation snapshot through a single call with no arguments.
 */
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Factories
{    
    public interface ISystemInformationFactory
    {
        SystemInformation GetCurrent();
    }
}
