/*
 * Abstract base that joins the framework's ServiceBase with the ISystemMonitor contract and leaves
 * every operation abstract, so each concrete monitor must implement all four.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.SystemMonitor
{    
    public abstract class SystemMonitorBase : ZaldeVio.Framework.ServiceContracts.ServiceBase, ISystemMonitor
    {
        #region Public methods

        public abstract IEnumerable<PluginInformation> GetPlugins();

        public abstract IEnumerable<ProcessInformation> GetProcesses();

        public abstract SystemInformation GetSystemInformation();

        /// <summary>
        /// The implementation builds the JSON text itself, so the service returns it as a plain
        /// string.
        /// </summary>
        public abstract string GetZaldeVioInstanceStatusAsJson(bool full);

        #endregion

    }
}
