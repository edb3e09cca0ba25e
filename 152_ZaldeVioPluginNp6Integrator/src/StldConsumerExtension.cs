/*
 * Prepares STLD consumption on nodes that have a WAY service. At startup it adds the orders, STLD
 * consumer, STLD database and STLD data provider plugins. When the STLDConsumer section exists, it
 * copies the store-wide interval and maxEventsByRequest settings into it. It then starts a timer
 * that asks NP6 for the XML-RPC URL until one is returned and written into the section's Url
 * parameter; after that the timer stops itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Np6Messaging;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("STLDConsumer")]
    internal class StldConsumerExtension : Np6IntegratorExtensionBase
    {
        #region Fields

        /// <summary>
        /// Kept from OnStarting. The getters and ConfigureXmlRpcUrl reach configuration and
        /// messaging through it, so OnStarting must run first.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Timer period in seconds. It is read only when OnStarting creates the timer, so the
        /// setter must be called before then.
        /// </summary>
        private int _getUrlSleepTime = 5; // seconds
        private const string WebResourceName = "WEB0001";
        private const string SectionName = "STLDConsumer";
        private ITimer _timer;
        #endregion

        #region Imports

        [Import]
        internal IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal IScheduler Scheduler { get; set; }
        
        #endregion
        #region Unit Testing Helpers

        internal int GetUrlSleepTime
        {
            set
            {
                _getUrlSleepTime = value;
            }
        }

        #endregion

        #region Components

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;

            // Any WAY service is enough here, whatever its startonload value. Without one, no
            // plugins are added and no timer is created.
            if (_instance.GetServices("WAY").FirstOrDefault() == null)
            {
                return;
            }

            var options = new PluginTopologyOptions(true, false, true);

            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.OrdersDb.dll", null, false, options);
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.STLDConsumer.dll", null, true, options);
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.StldDb.dll", null, false, options);
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.StldDataProvider.dll", null, true, options);

            var section = ConfigurationManager.ReadSection(SectionName);
            if (section != null)
            {
                bool updated = ConfigureInterval(section);
                // Uses |= rather than || so the max-events setting is still applied after the
                // interval has already changed the section.
                updated |= ConfigureMaxEventsByRequest(section);
                if (updated)
                {
                    // The section is written back once if either setting changed it.
                    ConfigurationManager.UpdateSection(section, false, true, true);
                }
            }

            // The first tick comes after 1000 ms, then one every _getUrlSleepTime seconds (5 by
            // default).
            _timer = Scheduler.CreateTimer(
                "GetXmlRpcUrl",
                ConfigureXmlRpcUrl,
                new TimeSpan(0, 0, 0, 0, 1000),
                new TimeSpan(0, 0, 0, _getUrlSleepTime));
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            StopTimer();
        }

        /// <summary>
        /// Disables and disposes the timer, then clears the field. A second call from OnStopping or
        /// ConfigureXmlRpcUrl then does nothing.
        /// </summary>
        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Change(-1, -1);
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Returns false when the store-wide interval is empty. Otherwise the value is read as
        /// seconds and stored as a TimeSpan string, so "30" becomes "00:00:30".
        /// </summary>
        private bool ConfigureInterval(Section section)
        {
            var parameters = new List<Parameter>(section.Parameters);

            var requestInterval = GetXmlRpcRequestInterval();

            if (string.IsNullOrEmpty(requestInterval))
            {
                return false;
            }

            parameters.Find(x => x.Name == "Interval").ValueString = TimeSpan.FromSeconds(Double.Parse(requestInterval)).ToString();

            return true;
        }

        /// <summary>
        /// A configured value is parsed as an integer and written back normalized, so "050" becomes
        /// "50". With no configured value, the parameter is reset to its default. Returns whether a
        /// value was assigned.
        /// </summary>
        private bool ConfigureMaxEventsByRequest(Section section)
        {
            var parameters = new List<Parameter>(section.Parameters);

            var maxEvents = GetXmlMaxEventsByRequest();

            var maxEventsParameter = parameters.Find(x => x.Name == "MaxEventsByRequest");
            string value = null;

            if (string.IsNullOrEmpty(maxEvents))
            {
                if (maxEventsParameter != null)
                {
                    value = maxEventsParameter.DefaultValueString;
                }
            }
            else
            {
                value = Int32.Parse(maxEvents).ToString();
            }

            if (value != null)
            {
                maxEventsParameter.ValueString = value;
            }

            return value != null;
        }

        /// <summary>
        /// Timer callback. An empty reply or a missing section returns without stopping the timer,
        /// so the request repeats on the next tick.
        /// </summary>
        internal void ConfigureXmlRpcUrl()
        {
            var xmlRpcUrl = GetXmlRpcUrl();

            if (string.IsNullOrWhiteSpace(xmlRpcUrl))
            {
                return;
            }

            var section = ConfigurationManager.ReadSection("STLDConsumer");
            if (section == null)
            {
                return;
            }
            
            Logger.Write(Logs.XmlRpcUrlReceived, xmlRpcUrl);
            var parameters = new List<Parameter>(section.Parameters);
            parameters.Find(x => x.Name == "Url").ValueString = xmlRpcUrl;

            ConfigurationManager.UpdateSection(section, false, true, true);

            // The timer stops only after the URL has been saved.
            StopTimer();
        }
        #endregion

        #region Private Methods

        private string GetXmlRpcRequestInterval()
        {
            return _instance.GetConfigurationParam("Store.wide",
                                                   SectionName,
                                                   "interval",
                                                   string.Empty);
        }

        private string GetXmlMaxEventsByRequest()
        {
            return _instance.GetConfigurationParam("Store.wide",
                                                   SectionName,
                                                   "maxEventsByRequest",
                                                   string.Empty);
        }

        /// <summary>
        /// Sends the short value 25001 from this instance's resource to WEB0001, with an empty byte
        /// array followed by the ASCII bytes of "GetXmlRpcUrl". A communication exception, a null
        /// reply or a null Param gives an empty string; otherwise Param is decoded as ASCII.
        /// </summary>
        private string GetXmlRpcUrl()
        {
            NpMessage incomingMessage;
            try
            {
                incomingMessage = _instance.Messaging.SendReceive((short) 25001
                    , _instance.ResourceName, WebResourceName
                    , Encoding.ASCII.GetBytes(string.Empty)
                    , Encoding.ASCII.GetBytes("GetXmlRpcUrl"));
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("GetXmlRpcUrl - Unable to communicate with NP6. Error: {0}".Fmt(ex.Message));
                return string.Empty;
            }

            return incomingMessage == null || incomingMessage.Param == null ? String.Empty : Encoding.ASCII.GetString(incomingMessage.Param);
        }
        #endregion
    }
}
