/*
 * Registers the ECommerceAdobeAnalytics plugin on the topology and builds its configuration
 * section, but only when the store-wide AdobeAnalytics isEnabled value is exactly "true".
 * OnStarting keeps the integrator instance, checks that flag and calls SetupExtension, which picks
 * a server or client role from the services the instance reports. The server path uses a fixed
 * node name and maps store-wide settings, store profile values and custom metric tables into the
 * section. The client path uses a node name built from the instance name and commits an empty
 * section.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [RequirePlugin("ECommerceAdobeAnalytics")]
    [Export(typeof(INp6IntegratorExtension))]
    public class ECommerceAdobeAnalyticsExtension : Np6IntegratorExtensionBase
    {
        private const string NodeNameForServer = "ECommerceAdobeAnalyticsServer";
        private const string BaseNodeNameForClient = "ECommerceAdobeAnalyticsClient";
        private const string PluginName = "ZaldeVio.Plugin.ECommerceAdobeAnalytics.dll";

        /// <summary>
        /// Set in OnStarting and read by every later step, so the setup methods must run only after
        /// it is assigned.
        /// </summary>
        private INp6IntegratorPlugin _instance;
        /// <summary>
        /// Assigned by the topology step of either role and then read when the configuration
        /// section is built, so registration must come first.
        /// </summary>
        private string _nodeName;

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;

            var isFeatureEnabled = instance.GetConfigurationParam("Store.wide", "AdobeAnalytics",
              "isEnabled");

            // The check is exact and case-sensitive, so "True" or a missing value leaves the
            // plugin unregistered and returns before any setup.
            if (isFeatureEnabled != "true")
            {
                return;
            }

            Logger.WriteDebug("ECommerceAdobeAnalytics feature is enabled.");

            SetupExtension();
        }

        /// <summary>
        /// Nothing is undone here, so a plugin added to the topology in OnStarting is not removed
        /// when the integrator stops.
        /// </summary>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        private void SetupExtension()
        {
            string currentStationInSessionManagerTopology = _instance.GetServices("WAY").FirstOrDefault();
            string centralServerLocation = _instance.GetServices("CSO").FirstOrDefault();

            // The WAY service is checked first, so a station that reports both WAY and CSO takes
            // the server role. With neither service, only a debug message is written.
            if (currentStationInSessionManagerTopology != null)
            {
                AddPluginOnTopologyAsServer();
            }
            else if (centralServerLocation != null)
            {
                AddPluginOnTopologyAsClient();
            }
            else
            {
                Logger.WriteDebug("ECommerceAdobeAnalytics not initialized.");
            }
        }

        private void AddPluginOnTopologyAsClient()
        {
            Logger.WriteDebug("Adding ECommerceAdobeAnalytics plugin on topology as client.");

            //Adding the ECommerceAdobeAnalytics plugin on topology
            var pluginOptions = new PluginTopologyOptions(true, false, true);
            // For an instance named "POS01" this gives "ECommerceAdobeAnalyticsClient-POS01", so
            // each client station has its own node name.
            _nodeName = "{0}-{1}".Fmt(BaseNodeNameForClient, SystemProperties.Get(DefaultSystemProperties.InstanceName));
            Microkernel.AddPluginOnTopology(PluginName, _nodeName, true, pluginOptions);

            ConfigureSectionAsClient();
        }

        private void ConfigureSectionAsClient()
        {
            _instance.CreateConfigurationSectionBuilder("ECommerceAdobeAnalytics", nodeName: _nodeName)
                .Commit();
        }

        private void AddPluginOnTopologyAsServer()
        {
            Logger.WriteDebug("Adding ECommerceAdobeAnalytics plugin on topology as server.");

            //Adding the ECommerceAdobeAnalytics plugin on topology
            var pluginOptions = new PluginTopologyOptions(false, true, true);
            _nodeName = NodeNameForServer;
            Microkernel.AddPluginOnTopology(PluginName, _nodeName, true, pluginOptions);

            ConfigureSectionAsServer();
        }


        private void ConfigureSectionAsServer()
        {
            // Each FromConfiguration call copies one AdobeAnalytics parameter under the same name.
            // CountryId and StoreId come from the store profile, and IsServerMode marks this
            // section as the server one.
            var builder = _instance.CreateConfigurationSectionBuilder("ECommerceAdobeAnalytics", nodeName: _nodeName);
            builder
                .FromConfiguration("Store.wide", "AdobeAnalytics", mapper =>
                {
                    mapper.MapParameter("isEnabled", "isEnabled");
                })
                .FromConfiguration("Store.wide", "AdobeAnalytics", mapper =>
                {
                    mapper.MapParameter("urlAdobe", "urlAdobe");
                })
                .FromConfiguration("Store.wide", "AdobeAnalytics", mapper =>
                {
                    mapper.MapParameter("reportSuiteId", "reportSuiteId");
                })
                .FromConfiguration("Store.wide", "AdobeAnalytics", mapper =>
                {
                    mapper.MapParameter("currencyCode", "currencyCode");
                })
                .FromStoreProfile("Localization", mapper =>
                {
                    mapper.MapParameter("CountryId", "CountryId");
                })
                .FromStoreProfile("StoreDetails", mapper =>
                {
                    mapper.MapParameter("StoreId", "StoreId");
                })
                .SetParameter("IsServerMode", "true");

            // Only the first section returned for each table is used. When its Value is null, the
            // matching parameter is never set.
            var customMetricsFieldsData = _instance.GetConfigurationSections("", "Store.wide", "AdobeAnalyticsCustomMetricsFields").FirstOrDefault();
            var customMetricsEventsData = _instance.GetConfigurationSections("", "Store.wide", "AdobeAnalyticsCustomMetricsEvents").FirstOrDefault();

            if (customMetricsFieldsData.Value != null)
            {
                    StringBuilder strCustomMetricsFields = new StringBuilder();
                    foreach (KeyValuePair<string, string> dataRow in customMetricsFieldsData.Value)
                    {
                        // For rows {a: 1, b: 2} this builds "a=1&b=2&", with a trailing ampersand
                        // after the last pair.
                        strCustomMetricsFields.Append(dataRow.Key + "=" + dataRow.Value.ToString() + "&");
                        
                    }
                builder.SetParameter("customMetricsFields", strCustomMetricsFields.ToString());
            }

            if (customMetricsEventsData.Value != null)
            {
                StringBuilder strCustomMetricsEvents = new StringBuilder();
                foreach (KeyValuePair<string, string> dataRow in customMetricsEventsData.Value)
                {
                    strCustomMetricsEvents.Append(dataRow.Key + "=" + dataRow.Value.ToString() + "&");

                }
                builder.SetParameter("customMetricsEvents", strCustomMetricsEvents.ToString());
            }

            // Commit comes after the optional custom metric parameters so that they are included
            // in the committed section.
            builder.Commit();
        }
    }
}
