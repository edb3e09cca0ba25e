/*
 * Registers a "RunAutoBundling" command with the NP6 integrator host on start and removes it on
 * stop. On start it also loads the AutoBundling plugin into the microkernel topology when store
 * configuration enables it. When the command runs, the CDATA payload of the message is parsed into
 * a Sale by the view adapter, and a boolean "insertItens" parameter is read. Both go to the
 * AutoBundling service, whose string result becomes the response. OnStarting stores the host
 * instance before LoadAutoBundlingPlugin reads configuration through it.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.AutoBundling;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.Np6ViewAdapter;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.AutoBundling
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("AutoBundling")]
    public class AutoBundlingExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// Host instance captured in OnStarting; it stays null until the host starts this
        /// extension.
        /// </summary>
        INp6IntegratorPlugin _instance;

        /// <summary>
        /// Name/handler pairs; the same list drives registration and unregistration, so both act on
        /// identical entries.
        /// </summary>
        internal readonly IList<KeyValuePair<string, ZaldeVioCommand>> Commands;

        public const int NoError = 0;
        public const int EmptyPayload = 3;

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public IAutoBundling AutoBundling { get; set; }

        [Import]
        public INp6ViewAdapter Np6ViewAdapter { get; set; }

        public AutoBundlingExtension()
        {
            // Default logger so debug calls have a target when no logger is imported.
            Logger = new EmptyLogger();
            Commands = new List<KeyValuePair<string, ZaldeVioCommand>>
            {
                new KeyValuePair<string, ZaldeVioCommand>("RunAutoBundling", RunAutoBundling)
            };
        }

        public int RunAutoBundling(XElement zaldeviomessage, out string response)
        {
            var sale = ParseAutoBundlingRequest(zaldeviomessage);
            // A missing Payload element or CDATA node returns EmptyPayload with an empty response,
            // and the AutoBundling service is never called.
            if (sale == null)
            {
                response = string.Empty;
                return EmptyPayload;
            }

            // An absent parameter reads as false.
            var insertItens = GetParameterFromMessage(zaldeviomessage, "insertItens");
            Logger.WriteDebug("RunAutoBundling parameter insertItens: {0}".Fmt(insertItens));

            response = AutoBundling.ProcessAutoBundlingRequest(sale, insertItens);
            Logger.WriteDebug("RunAutoBundling Response: {0}".Fmt(response));

            return NoError;
        }

        private Sale ParseAutoBundlingRequest(XContainer zaldeviomessage)
        {
            // Takes the first CDATA node anywhere under the first Payload element; its text is
            // itself XML and is parsed into an element for the adapter.
            var payload = zaldeviomessage.Descendants("Payload").FirstOrDefault()?.DescendantNodes().OfType<XCData>()
                .FirstOrDefault();
            if (payload?.Value == null)
                return null;

            Logger.WriteDebug("RunAutoBundling Received View: {0}".Fmt(payload.Value));

            return Np6ViewAdapter.ParseFromXml(XElement.Parse(payload.Value));
        }

        private static bool GetParameterFromMessage(XContainer zaldeviomessage, string parameter)
        {
            var parameterElement = zaldeviomessage.Descendants("Parameter")
                .FirstOrDefault(e => e.Attribute("name").Value == parameter);
            if (parameterElement == null)
                return false;

            // Text that does not parse, such as "yes", leaves value false, so only "true" in any
            // casing yields true.
            bool.TryParse(parameterElement.Attribute("value").Value.ToLower(), out var value);
            return value;
        }

        private void LoadAutoBundlingPlugin()
        {
            var enableAutoBundling = _instance.GetConfigurationParam("Store.wide", "CustomerChoiceMeal", "enableAutoBundling", null);

            if (string.IsNullOrWhiteSpace(enableAutoBundling))
            {
                Logger.WriteDebug("[AutoBundling Extension] Parameter [enableAutoBundling] on section [CustomerChoiceMeal] on configuration [Store.wide] not found");
                return;
            }

            // The comparison is exact and case-sensitive, so "True" or " true" also skips loading.
            if (enableAutoBundling != "true")
            {
                Logger.WriteDebug("[AutoBundling Extension] Parameter [enableAutoBundling] on section [CustomerChoiceMeal] on configuration [Store.wide] not true");
                return;
            }

            var option = new PluginTopologyOptions(true, false, true);
            // Reached only when the flag is exactly "true".
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.AutoBundling.dll", null, true, option);
        }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;
            Commands.ForEach(cmd => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));
            LoadAutoBundlingPlugin();
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // Unregisters with the same key and delegate instances that OnStarting registered.
            Commands.ForEach(cmd => instance.UnregisterZaldeVioCommand(cmd.Key, cmd.Value));
        }
    }
}
