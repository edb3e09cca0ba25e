/*
 * Drives a scanner through the internal message hubs. StartCaptureAsync and StopCaptureAsync each
 * publish a ScannerRequestMessage named for the operation. Each then awaits a
 * ScannerStatusChangedMessage reply within the configured acknowledgment and response timeouts and
 * returns that reply's status. OpenDevice separately subscribes to unsolicited status messages and
 * raises them as ScannerStatusChangedEventArgs. The same message type serves both as a request
 * reply and as a pushed event. PluginContext, MessageHub and RequestResponseMessageHub must be
 * imported before any call.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using ZaldeVio.Contracts.Scanner;
using ZaldeVio.Contracts.Scanner.Messages;
using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Driver.HttpDrivers.Configuration;
using ZaldeVio.Driver.HttpDrivers.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Driver.HttpDrivers.Scanner
{
    /// <summary>
    /// Carries no payload beyond what the base takes: the topic, the api name, and the node and
    /// logical names.
    /// </summary>
    public class ScannerRequestMessage : DeviceRequestMessage
    {
        public const string ScannerDeviceTopic = "ScannerDevice";

        public ScannerRequestMessage(string api, string nodeName, string logicalName = null)
            : base(ScannerDeviceTopic, api, nodeName, logicalName)
        {
            // No code required in constructor
        }
    }

    [Export(typeof(IScannerDriver))]
    public class ScannerHttpDriver : ScannerDriverBase
    {
        /// <summary>
        /// Same value as ScannerRequestMessage.ScannerDeviceTopic. Subscriptions use this constant
        /// while requests use the message's, so both must stay equal for replies and events to
        /// share a topic.
        /// </summary>
        public const string ScannerDeviceTopic = "ScannerDevice";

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

        public readonly Config Config = new Config();

        public ScannerHttpDriver()
        {
            Logger = EmptyLogger.Instance;
        }

        public override void OpenDevice()
        {
            Logger.WriteDebug($"Calling {nameof(OpenDevice)} for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            var token = new { NodeName, ServiceLogicalName, EventName = "StatusChanged" };
            // The token holds the lowercased node and logical names with "StatusChanged", the same
            // shape as the other drivers use.
            MessageHub.Subscribe<ScannerStatusChangedMessage>(ScannerDeviceTopic, token, OnScannerStatusChangedMessageReceived);
        }

        private void OnScannerStatusChangedMessageReceived(ScannerStatusChangedMessage scannerStatusChangedMessage)
        {
            Logger.WriteDebug($"Status message received from Scanner for node [{NodeName}] / logical name [{ServiceLogicalName}]");

            // Only Status is copied into the event args.
            OnScannerStatusChanged(new ScannerStatusChangedEventArgs { Status = scannerStatusChangedMessage.Status });
        }

        public override async Task<ScannerStatus> StartCaptureAsync()
        {
            Logger.WriteDebug($"Calling {nameof(StartCaptureAsync)} for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            // The api name "StartCapture" is the only thing that tells this request apart from
            // StopCaptureAsync's.
            var requestMessage = new ScannerRequestMessage("StartCapture", NodeName, ServiceLogicalName);

            // Built on each call from Config. With the defaults, 3 and 300 give a 3-second
            // acknowledgment timeout and a 300-second response timeout.
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            // The reply is typed as ScannerStatusChangedMessage. Its Status is logged through
            // OperationSuccess and returned, with no null check.
            var responseMessage = await RequestResponseMessageHub.PublishRequestAsync<ScannerStatusChangedMessage>(requestMessage, publishRequestOptions);

            Logger.WriteDebug($"Successfully called {nameof(StartCaptureAsync)} for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {responseMessage.Status.OperationSuccess}");

            return responseMessage.Status;
        }

        /// <summary>
        /// Follows StartCaptureAsync step for step, differing only in the "StopCapture" api name
        /// and the log text.
        /// </summary>
        public override async Task<ScannerStatus> StopCaptureAsync()
        {
            Logger.WriteDebug($"Calling {nameof(StopCaptureAsync)} for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            var requestMessage = new ScannerRequestMessage("StopCapture", NodeName, ServiceLogicalName);

            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            // The awaited reply's Status is returned as is, so a failed stop shows up only through
            // its OperationSuccess value, not as an exception from this method.
            var responseMessage = await RequestResponseMessageHub.PublishRequestAsync<ScannerStatusChangedMessage>(requestMessage, publishRequestOptions);

            Logger.WriteDebug($"Successfully called {nameof(StopCaptureAsync)} for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {responseMessage.Status.OperationSuccess}");

            return responseMessage.Status;
        }
    }
}
