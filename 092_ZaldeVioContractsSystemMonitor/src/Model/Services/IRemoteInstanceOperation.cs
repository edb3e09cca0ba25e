/*
 * Lists the other known instances as RemoteInstance records, each with its name, last contact and
 * monitor Uri.
 */
using System.Collections.Generic;
using System.ServiceModel;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Services
{   
    public interface IRemoteInstanceOperation
    {
        IEnumerable<RemoteInstance> GetRemoteInstances();
    }
}
