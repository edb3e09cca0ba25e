/*
 * Hosts the ORB plugin for Np6 integrator services. On start, it reads the monitor type of each
 * ALRIDEX service, loads the ORB plugin for each eligible one, builds its configuration and
 * disables it in the integrator, then registers every communicator with the resulting service
 * list. ConfigurationParser is set up before any BuildConfiguration call and committed after all
 * of them, and media repositories are configured only after that commit. On stop, communicators
 * are unregistered and the list is cleared so a later start begins empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Extension.Np6Integrator.ORB.Communicators;
using ZaldeVio.Extension.Np6Integrator.ORB.Configurations;
using ZaldeVio.Extension.Np6Integrator.ORB.Services;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Extension.Np6Integrator.ORB
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("ORB")]
    public class ORBExtension : Np6IntegratorExtensionBase
    {
        private const string PluginDllName = "ZaldeVio.Plugin.ORB.dll";
        private readonly List<string> _orbServices = new List<string>();

        [Import] internal ILogger Logger;

        [Import] internal IMicrokernel Microkernel;

        [ImportMany] internal IEnumerable<ICommunicator> Communicators;

        [Import] internal IConfigurationParser ConfigurationParser;

        [Import] internal IMediaDbManager MediaDbManager;

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // Any exception here is logged at debug level and swallowed, so starting never fails;
            // communicators are not registered when loading throws.
            try
            {
                LoadOrbServices(instance);
                Communicators.ForEach(
                    communicator =>
                        communicator.Register(instance, _orbServices));
            }
            catch (Exception exception)
            {
                Logger.WriteDebug("An error occured while Loading the extension for the ORB plugin ", exception);
            }
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            Communicators.ForEach(communicator => communicator.Unregister(instance, _orbServices));
            _orbServices.Clear();
        }

        private void LoadOrbServices(INp6IntegratorPlugin instance)
        {
            var serviceToRegister = instance.GetServices("ALRIDEX").ToList();

            ConfigurationParser.Setup(instance, MediaDbManager);

            // Deferred query, so GetMonitorType runs again each time the sequence is enumerated,
            // here twice.
            var services = from service in serviceToRegister
                let monitorType = GetMonitorType(instance, service)
                select new
                {
                    monitorType,
                    service
                };

            var servicesToRegister = from it in services
                where CanRegisterPlugin(instance, it.monitorType, it.service)
                select it;

            // Selects services whose monitor type is exactly ORB, including ineligible ones but
            // not MINIORB, for media setup.
            var restService = (from service in services
                where service.monitorType == "ORB"
                select service.service).ToList();
            
            servicesToRegister.ForEach(
                serviceRegister =>
                Register(serviceRegister.monitorType, serviceRegister.service, instance));

            ConfigurationParser.Commit();

            restService.ForEach(service => MediaDbManager.Configure(instance, service));
        }

        /// <summary>
        /// Steps run in order, and a failure logs and skips the service; steps already done stay
        /// done, but the service is not added to the list.
        /// </summary>
        private void Register(string monitorType, string service, INp6IntegratorPlugin instance)
        {
            try
            {
                Microkernel.AddPluginOnTopology(PluginDllName, service, true, true);
                ConfigurationParser.BuildConfiguration(monitorType, service);
                instance.DisableService(service);
                _orbServices.Add(service);
            }
            catch (Exception exception)
            {
                Logger.WriteDebug(string.Format("Failed to load ORB plugin instance for service {0}.", service),
                    exception);
            }
        }


        /// <summary>
        /// Monitor type matching ignores case, but startonload and isHtmlUi must equal "true"
        /// exactly, lowercase.
        /// </summary>
        private static bool CanRegisterPlugin(INp6IntegratorPlugin instance, string monitorType, string service)
        {
            var isNp6DeviveONP6IntegratorPosDataProvider = new[] {"ORB", "MINIORB"}.Contains(monitorType, StringComparer.InvariantCultureIgnoreCase);
            var isStartOnLoad = instance.GetServiceAttributes(service, "startonload", "false").Equals("true");
            var isHtmlUi = instance.GetServiceConfigurationParamUsingSectionComparer(service,"OperationMode", "isHtmlUi", "false", StringComparer.InvariantCultureIgnoreCase).Equals("true");
            return isNp6DeviveONP6IntegratorPosDataProvider && isStartOnLoad && isHtmlUi;
        }

        /// <summary>
        /// A missing monitorType yields an empty string, which never qualifies.
        /// </summary>
        private static string GetMonitorType(INp6IntegratorPlugin instance, string service)
        {
            return
           instance.GetServiceConfigurationParamUsingSectionComparer(service, "WayOfWork", "monitorType", String.Empty, StringComparer.InvariantCultureIgnoreCase).ToUpperInvariant();
        }
    }
}
