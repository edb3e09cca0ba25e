/*
 * Drives a cashless device through the internal message hubs. SendCommandAsync publishes a
 * "SendCommand" request that carries the command and its data, waits for a CashlessResponseMessage
 * within the configured timeouts, and returns its CommandResponse. OpenDevice subscribes to status
 * messages on the cashless topic, and each one is raised again as a
 * CashlessStatusChangedEventArgs. Dispose removes that subscription by topic. Node and logical
 * names are lowercased from PluginContext on every use.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using ZaldeVio.Contracts.Cashless;
using ZaldeVio.Contracts.Cashless.Messages;
using ZaldeVio.Contracts.Cashless.Models;
using ZaldeVio.Driver.HttpDrivers.Configuration;
using ZaldeVio.Driver.HttpDrivers.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Driver.HttpDrivers.Cashless
{
    [Export(typeof(ICashlessDriver))]
    public class CashlessHttpDriver : CashlessDriverBase
    {
        private string NodeName => PluginContext.NodeName.ToLower();
        private string ServiceLogicalName => PluginContext.ServiceLogicalName.ToLower();

        [Import]
        public IPluginContext PluginContext { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IRequestResponseMessageHub RequestResponseMessageHub { get; set; }

        /// <summary>
        /// Each driver instance builds its own Config, so the timeout values are read from it
        /// rather than passed in.
        /// </summary>
        public readonly Config Config = new Config();

        public CashlessHttpDriver()
        {
            Logger = EmptyLogger.Instance;
        }

        public override async Task<CashlessResponse> SendCommandAsync(string command, string commandData)
        {
            Logger.WriteDebug($"Calling {nameof(SendCommandAsync)} for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            var requestMessage = new CashlessRequestMessage("SendCommand", NodeName, ServiceLogicalName)
            {
                Command = command,
                CommandData = commandData
            };

            // The timeouts are read on each call, so a changed setting applies to the next
            // request. With the defaults, 3 gives a 3-second acknowledgment timeout and 300 gives
            // a 5-minute response timeout.
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            // The await resumes only when a CashlessResponseMessage arrives; what happens after a
            // timeout depends on the hub. The result is dereferenced without a null check in the
            // next log line.
            var responseMessage = await RequestResponseMessageHub.PublishRequestAsync<CashlessResponseMessage>(requestMessage, publishRequestOptions);

            Logger.WriteDebug($"Successfully called {nameof(SendCommandAsync)} for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {responseMessage.CommandResponse.Response}");

            return responseMessage.CommandResponse;
        }

        public override void OpenDevice()
        {
            Logger.WriteDebug($"Calling {nameof(OpenDevice)} for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            // The token pairs the lowercased names with "StatusChanged" and is passed with the
            // topic that CashlessRequestMessage also uses for requests.
            var token = new { NodeName, ServiceLogicalName, EventName = "StatusChanged" };
            MessageHub.Subscribe<CashlessStatusChangedMessage>(
                CashlessRequestMessage.CashlessDeviceTopic,
                token,
                OnCashlessStatusChangedMessageReceived);
        }

        public override void Dispose()
        {
            MessageHub.Unsubscribe(CashlessRequestMessage.CashlessDeviceTopic);
        }

        private void OnCashlessStatusChangedMessageReceived(CashlessStatusChangedMessage cashlessStatusChangedMessage)
        {
            Logger.WriteDebug($"Status message received from Cashless device for node [{NodeName}] / logical name [{PluginContext.ServiceLogicalName}]");

            // Only the status is copied into the event args; no message id is passed on.
            OnCashlessStatusChanged(new CashlessStatusChangedEventArgs { Status = cashlessStatusChangedMessage.Status });
        }
    }
}
