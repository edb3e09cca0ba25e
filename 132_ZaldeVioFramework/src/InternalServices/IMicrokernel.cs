/*
 * Host-level operations: startup time and product information, program arguments, installed
 * plugins, placing plugins on the topology, stopping or restarting, remote instances, route
 * registration, plugin refresh and disabling failover per node.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    public interface IMicrokernel
    {
        TimeSpan StartupTime { get; }

        ProductInformation ProductInformation { get; }

        string[] GetProgramArguments();

        IEnumerable<PluginDescriptor> GetInstalledPlugins();

        /// <summary>
        /// With three or fewer arguments, this overload and the next both fit and the call is
        /// ambiguous; a bool fourth argument selects this one, while passing options, null or a
        /// named options: argument selects the next.
        /// </summary>
        void AddPluginOnTopology(string pluginName, string nodeName = null,
            bool waitPluginCreation = false, bool loadSingleInstance = false);

        void AddPluginOnTopology(string pluginName, string nodeName = null, bool waitPluginCreation = false,
            PluginTopologyOptions options = null);

        void AddPeripheralPluginOnTopology(string pluginAssembly, string driverAssembly, string peripheralType,
            string nodeName = null, bool waitPluginCreation = false, PeripheralPluginTopologyOptions options = null);

        void Stop(int exitCode = 0);

        void Restart();

        IEnumerable<RemoteInstanceInfo> GetRemoteInstances();

        void RegisterInstanceFromOtherTopology(string name, string host);

        void RegisterRoutes(IEnumerable<RouteInfo> routes);

        void RefreshPlugins();

        void DisableFailoverForNode(string nodeName);
    }
}
