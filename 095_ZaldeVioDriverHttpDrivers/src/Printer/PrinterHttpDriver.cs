/*
 * Acts as the printer driver exported through MEF and forwards work over the framework's message
 * hubs. `PrintAsync` and `GetStatusAsync` each publish a `PrinterRequestMessage` on the
 * "PrinterDevice" topic with the lowercased node and service logical names, wait for a
 * `PrinterStatusChangedMessage` reply within timeouts taken from `Config`, and return its
 * `Status`. `OpenDevice` subscribes to "StatusChanged" messages for this node and logical name and
 * raises them as the base class's status-changed event. `Dispose` unsubscribes the topic. Every
 * imported property except `Logger` has no default, so the members that use them need the imports
 * in place first.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using ZaldeVio.Driver.HttpDrivers.Configuration;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Contracts.Printer;
using ZaldeVio.Contracts.Printer.Messages;
using ZaldeVio.Contracts.Printer.Models;

namespace ZaldeVio.Driver.HttpDrivers.Printer
{
    [Export(typeof(IPrinterDriver))]
    public class PrinterHttpDriver : PrinterDriverBase
    {
        /// <summary>
        /// Both names are read from `PluginContext` and lowercased on each access. They are used in
        /// requests, the subscription filter and log text, so `PluginContext` must already be
        /// imported.
        /// </summary>
        private string NodeName => PluginContext.NodeName.ToLower();

        private string ServiceLogicalName => PluginContext.ServiceLogicalName.ToLower();

        /// <summary>
        /// The configuration
        /// </summary>
        public readonly Config Config = new Config();

        /// <summary>
        /// Gets or sets the plugin context.
        /// </summary>
        /// <value>
        /// The plugin context.
        /// </value>
        [Import]
        public IPluginContext PluginContext { get; set; }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the message hub.
        /// </summary>
        /// <value>
        /// The message hub.
        /// </value>
        [Import]
        public IMessageHub MessageHub { get; set; }

        /// <summary>
        /// Gets or sets the request response message hub.
        /// </summary>
        /// <value>
        /// The request response message hub.
        /// </value>
        [Import]
        public IRequestResponseMessageHub RequestResponseMessageHub { get; set; }


        public PrinterHttpDriver()
        {
            // The default lets logging calls work even when no logger has been imported; an
            // imported logger replaces it.
            Logger = EmptyLogger.Instance;
        }

        public override async Task<PrinterStatus> PrintAsync(byte[] data)
        {
            Logger.WriteDebug("Calling PrintAsync for node [{0}] / logical name [{1}].".Fmt(NodeName, ServiceLogicalName));

            // The hub waits for a reply of the given message type. A `DeviceAcknowledgmentTimeout`
            // value of 5 becomes a 5-second acknowledgment timeout, and the response timeout is
            // derived the same way. The print bytes are set after the base constructor has checked
            // the api, topic and node name.
            var response = await RequestResponseMessageHub.PublishRequestAsync<PrinterStatusChangedMessage>(
                new PrinterRequestMessage("Print", NodeName, ServiceLogicalName) { Data = data },
                new PublishRequestOptions
                {
                    AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                    ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
                });

            // The log line reads `response.Status.Status`, so it assumes the reply and its status
            // are present.
            Logger.WriteDebug("Successfully called PrintAsync for node [{0}] / logical name [{1}]. Result: {2}".Fmt(NodeName, ServiceLogicalName, response.Status.Status));
            return response.Status;
        }

        public override async Task<PrinterStatus> GetStatusAsync()
        {
            Logger.WriteDebug("Calling GetStatusAsync for node [{0}] / logical name [{1}].".Fmt(NodeName, ServiceLogicalName));

            // This uses the same request and timeout pattern as printing, with no data attached.
            var response = await RequestResponseMessageHub.PublishRequestAsync<PrinterStatusChangedMessage>(
                new PrinterRequestMessage("GetStatus", NodeName, ServiceLogicalName),
                new PublishRequestOptions
                {
                    AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                    ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
                });

            Logger.WriteDebug("Successfully called GetStatusAsync for node [{0}] / logical name [{1}]. Result: {2}".Fmt(NodeName, ServiceLogicalName, response.Status.Status));
            return response.Status;
        }

        public override void OpenDevice()
        {
            Logger.WriteDebug($"Calling OpenDevice for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            // The anonymous object is the subscription filter. Only messages for this lowercased
            // node and logical name whose message type is "StatusChanged" reach the handler.
            var statusChangedMessageFilter = new
            {
                NodeName = NodeName,
                LogicalName = ServiceLogicalName,
                MessageType = @"StatusChanged"
            };

            MessageHub.Subscribe<PrinterStatusChangedMessage>(PrinterRequestMessage.PrinterDeviceTopic, statusChangedMessageFilter, OnPrinterStatusChangedMessageReceived);
        }

        public override void Dispose()
        {
            // Unsubscribing goes by topic only, which undoes the subscription made in
            // `OpenDevice`.
            MessageHub.Unsubscribe(PrinterRequestMessage.PrinterDeviceTopic);
        }

        private void OnPrinterStatusChangedMessageReceived(PrinterStatusChangedMessage printerStatusChangedMessage)
        {
            Logger.WriteDebug($"Status message received from Printer for node [{NodeName}] / logical name [{ServiceLogicalName}]");

            // Only the status is copied into the event args that the base class raises to
            // listeners.
            OnPrinterStatusChanged(new PrinterStatusChangedEventArgs
            {
                Status = printerStatusChangedMessage.Status
            });
        }
    }
}
