/*
 * On plugin start, collects the identifiers of the services the integrator reports for the POS and
 * WAY kinds, keeps those whose startonload attribute parses as true, and drops duplicates. Unless
 * the store-wide OperationMode DeploymentMode setting equals ServerCentric, failover is disabled
 * on each collected node first. Each node then gets the BusinessComponents plugin assembly added
 * to its topology through the microkernel. The integrator passed to OnStarting is stored before
 * any lookup, because the service queries read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.BusinessComponents
{
    /// <summary>
    /// Provides capabilities to run the business components on a Topology enabled server
    /// </summary>
    [Export(typeof (INp6IntegratorExtension))]
    [RequirePluginAttribute(PluginShortName)]
    public class BusinessComponentsNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        #region deployment mode enum

        /// <summary>
        /// Only the names matter: they are compared as strings with the configured value, and
        /// Distributed is the default when the setting is absent.
        /// </summary>
        private enum DeploymentMode
        {
            Distributed,
            ServerCentric
        }

        #endregion

        #region consts

        private const string PluginShortName = "BusinessComponents";
        private const string PluginAssemblyName = "ZaldeVio.Plugin.BusinessComponents.dll";
        private const string SectionOperationMode = "OperationMode";
        private const string ConfigurationStoreWide = "Store.wide";
        private const string ParamDeploymentMode = "DeploymentMode";

        #endregion

        #region properties

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        private INp6IntegratorPlugin Integrator { get; set; }

        #endregion

        #region public methods

        public BusinessComponentsNp6IntegratorExtension()
        {
            Logger = EmptyLogger.Instance;
        }

        #endregion

        #region overridden methods

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            Integrator = instance;
            // Materialized once, so the count check and both passes use the same list.
            var serviceIdentifiers = GetInstances().ToList();
            // With no start-on-load services, the deployment setting is not read and nothing is
            // added to the topology.
            if (serviceIdentifiers.Count <= 0)
                return;

            var deploymentMode = instance.GetConfigurationParam(ConfigurationStoreWide, SectionOperationMode, ParamDeploymentMode, DeploymentMode.Distributed.ToString());

            // The comparison ignores case, and any other value, including an unknown one, is
            // treated like Distributed.
            if (!deploymentMode.Equals(DeploymentMode.ServerCentric.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                serviceIdentifiers.Each(DisableFailoverForNode);
            }

            serviceIdentifiers.Each(AddPluginOnTopology);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {

        }

        #endregion

        private IEnumerable<string> GetPosServices()
        {
            return Integrator.GetServices("POS");
        }

        private IEnumerable<string> GetWayServices()
        {
            return Integrator.GetServices("WAY");
        }

        private IEnumerable<string> GetInstances()
        {
            var instances = new List<string>();
            var posIdentifiers = GetPosServices();
            var wayIdentifiers = GetWayServices();
            // WAY services come before POS services, and Distinct keeps the first occurrence, so
            // an identifier listed under both kinds is handled once.
            return instances.Concat(wayIdentifiers)
                .Concat(posIdentifiers).
                Where(IsStartOnLoad).Distinct();
        }

        private void DisableFailoverForNode(string serviceIdentifier)
        {
            Logger.WriteDebug("[{0}] Disabling failover for node '{1}'".Fmt(PluginShortName, serviceIdentifier));
            Microkernel.DisableFailoverForNode(serviceIdentifier);
        }

        private void AddPluginOnTopology(string serviceIdentifier)
        {
            Logger.WriteDebug("[{0}] Adding plugin on topology on node '{1}'".Fmt(PluginShortName, serviceIdentifier));
            Microkernel.AddPluginOnTopology(
                PluginAssemblyName,
                serviceIdentifier,
                true,
                new PluginTopologyOptions
                {
                    LoadSingleInstance = true,
                    ShouldRunWhenDemoted = false
                });
        }


        private bool IsStartOnLoad(string serviceIdentifier)
        {
           bool startOnLoad;
           // A missing attribute (default "false") or a value that is not a boolean string yields
           // false; e.g. "True" passes, while "yes" or "1" skips the service.
           return bool.TryParse(Integrator.GetServiceAttributes(serviceIdentifier,"startonload","false"), out startOnLoad) && startOnLoad;
        }


    }
}
