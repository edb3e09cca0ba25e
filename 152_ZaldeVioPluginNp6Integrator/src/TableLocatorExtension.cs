/*
 * Registers a MEF-exported extension that, when the integrator starts, reads TableLocator settings
 * from the "Store.wide" configuration and checks whether the peripheral can start. If it can, the
 * extension adds the peripheral to the microkernel topology and then copies tracking and
 * log-retention values into the "TableLocator" configuration section. OnStarting stores the plugin
 * instance in a field that ReadTableLocatorConfig reads later, so that field must be set first.
 * OnStopping does nothing.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Plugin.Np6Integrator.Helpers;
using ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6Integrator
{

    [Export(typeof(Contracts.PosContracts.Np6Integrator.INp6IntegratorExtension))]
    [ZaldeVio.Contracts.PosContracts.Np6Integrator.RequirePluginAttribute("TableLocator")]
    public class TableLocatorExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// Set at the start of OnStarting and read by ReadTableLocatorConfig, which has no
        /// parameter of its own.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;
            List<object> errors;

            var isEnabled = instance.GetConfigurationParam("Store.wide", "TableLocator", "isEnabled", "false");

            var TableLocatorModule = _instance.GetConfigurationParam("Store.wide", "TableLocator", "driver", null);
            // Endpoint and key default to null when not configured, and are passed on unchanged in
            // the topology parameters.
            var serverEndpoint = _instance.GetConfigurationParam("Store.wide", "TableLocator", "serverEndpoint", null);
            var apikey = _instance.GetConfigurationParam("Store.wide", "TableLocator", "apiKey", null);

            // On failure the joined errors (for example "a & b") are logged only when the list is
            // non-empty, and the method returns before registering or touching the configuration
            // section.
            if (TableLocatorHelper.CheckIfTableLocatorCanBeStarted(instance,out errors) == false)
            {
                if(errors.Count > 0)
                    Logger.Write(Logs.TableLocatorNotLoaded, new object[] { string.Join(" & ", errors.ToArray()) });
                return;
            }

            var topologyOptions = new PeripheralPluginTopologyOptions();
            topologyOptions.Parameters = new Dictionary<string, string>();
            // A single instance under the logical name "TableLocator1" receives the endpoint and
            // key as parameters.
            topologyOptions.LoadSingleInstance = true;
            topologyOptions.ServiceLogicalName = "TableLocator1";
            topologyOptions.Parameters.Add("serverEndpoint", serverEndpoint);
            topologyOptions.Parameters.Add("apiKey", apikey);

            Logger.WriteDebug("[Table Locator] Adding plugin on topology");
            Logger.WriteDebug("[Table Locator] isEnabled {0}".Fmt(isEnabled));

            Microkernel.AddPeripheralPluginOnTopology("ZaldeVio.Plugin.TableLocator.dll",
                                                       TableLocatorModule,
                                                       "TableLocator",
                                                       "TableLocator",
                                                       true,
                                                       topologyOptions);

            // Runs only after the peripheral has been added to the topology.
            ReadTableLocatorConfig();
        }

        private void ReadTableLocatorConfig()
        {
            var trackInterval = _instance.GetConfigurationParam("Store.wide", "TableLocator", "trackInterval", "00:00:15");
            var trackTimeout = _instance.GetConfigurationParam("Store.wide", "TableLocator", "trackTimeout", "00:30:00");

            // Convert.ToInt32 throws on text that is not an integer.
            var monthsToKeepLog = System.Convert.ToInt32(_instance.GetConfigurationParam("Store.wide", "Persistence", "monthsToKeepLog", "2"));
            // Months are counted as 30 days each, so the default "2" gives 60 days, which
            // TimeSpan.ToString writes as "60.00:00:00".
            var timeSpanToKeepLog = System.TimeSpan.FromDays(monthsToKeepLog * 30);

            var section = ConfigurationManager.ReadSection("TableLocator");

            SetParameter(section.Parameters, "TrackInterval", trackInterval);
            SetParameter(section.Parameters, "TrackTimeout", trackTimeout);
            SetParameter(section.Parameters, "TimeSpanToKeepLog", timeSpanToKeepLog.ToString());

            ConfigurationManager.UpdateSection(section, false, true, true);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        private void SetParameter(IEnumerable<Parameter> parameters, string parameterName, string parameterValue)
        {
            // Delegates to the SetValue extension on the parameter collection, which also receives
            // the logger.
            parameters.SetValue(parameterName, parameterValue, Logger);
        }
    }
}
