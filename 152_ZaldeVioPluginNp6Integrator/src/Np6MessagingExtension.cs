/*
 * Exposes an HTTP details query as a command on the integrator plugin. The constructor fills a
 * table of command names and handlers, OnStarting stores the plugin and registers each entry, and
 * OnStopping unregisters the same pairs. The single handler answers with the plugin's IP address
 * plus the HTTP port and prefix from system properties, serialized as JSON.
 */
namespace ZaldeVio.Plugin.Np6Integrator
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Xml.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Contracts.PosContracts.Np6Integrator;
    using Newtonsoft.Json;

    [Export(typeof(INp6IntegratorExtension))]
    public class Np6MessagingExtension : Np6IntegratorExtensionBase
    {
        private class HttpDetails
        {
            public string IpAddress { get; set; }

            public string HttpPort { get; set; }

            public string HttpPrefix { get; set; }
        }

        /// <summary>
        /// Maps each command name to its handler; registration and unregistration both iterate this
        /// table, so they always cover the same pairs.
        /// </summary>
        private readonly IDictionary<string, ZaldeVioCommand> _commands;

        public Np6MessagingExtension()
        {
            this._commands = new Dictionary<string, ZaldeVioCommand>
                {
                    { "RetrieveInstanceHttpDetails", RetrieveInstanceHttpDetails }
                };
        }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        [Import]
        internal ILogger Logger { get; set; }

        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Called when the extension is starting. Implement it to define init operations.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // Stored before registering, because the handler reads the IP address from it.
            this._instance = instance;

            this._commands.ForEach(cmd => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));
        }

        /// <summary>
        /// Called when the extension is exiting. Implement it to define shutdown operations.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            this._commands.ForEach(cmd => instance.UnregisterZaldeVioCommand(cmd.Key, cmd.Value));
        }

        /// <summary>
        /// The incoming message is not read. The response is JSON with IpAddress, HttpPort and
        /// HttpPrefix properties, and the method returns 0.
        /// </summary>
        private int RetrieveInstanceHttpDetails(XElement zaldeVioMessage, out string response)
        {
            var httpDetails = new HttpDetails()
                {
                    IpAddress = this._instance.IpAddress,
                    HttpPort = this.SystemProperties.Get(DefaultSystemProperties.HttpPort),
                    HttpPrefix = this.SystemProperties.Get(DefaultSystemProperties.HttpPrefix)
                };

            response = JsonConvert.SerializeObject(httpDetails);

            return 0;
        }
    }
}
