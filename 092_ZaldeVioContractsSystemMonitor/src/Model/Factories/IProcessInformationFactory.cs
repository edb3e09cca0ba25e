/*
 * Builds a ProcessInformation from an IProcess and a sequence of strings, which matches the type
 * of ProcessInformation.Running.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Factories
{    
    public interface IProcessInformationFactory
    {
        ProcessInformation CreateNew(IProcess process, IEnumerable<string> running);
    }
}
