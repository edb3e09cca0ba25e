/*
 * Declares a WCF service contract whose four operations each read monitoring data over HTTP GET:
 * plugins, processes, system resources, and a status report that is returned as a JSON string
 * rather than as a data contract.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.SystemMonitor
{    
    [ServiceContract()]
    public interface ISystemMonitor : IService
    {
        [OperationContract]
        [WebGet]
        IEnumerable<PluginInformation> GetPlugins();

        [OperationContract]
        [WebGet]
        IEnumerable<ProcessInformation> GetProcesses();

        [OperationContract]
        [WebGet]
        SystemInformation GetSystemInformation();

        /// <summary>
        /// Because of WebGet, the full flag arrives as a query string parameter and is read as a
        /// boolean.
        /// </summary>
        [OperationContract]
        [WebGet]
        string GetZaldeVioInstanceStatusAsJson(bool full);
    }

}
