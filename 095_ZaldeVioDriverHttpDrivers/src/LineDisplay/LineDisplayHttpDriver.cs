/*
 * Acts as a line display driver that sends each operation as a request message through a
 * request/response hub to a remote device service, addressed by node name and service logical
 * name, and turns status-change messages pushed back by that service into driver events. Each
 * operation builds a LineDisplayRequestMessage with a command string, sets acknowledgment and
 * response timeouts from Config in seconds, awaits the typed reply and returns it or its status.
 * OpenDevice subscribes to status changes and Dispose unsubscribes from the same topic, so status
 * events arrive only after OpenDevice has run. The hub, logger, trace and plugin context are
 * supplied through MEF imports, and the class is exported as ILineDisplayDriver.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZaldeVio.Contracts.LineDisplay;
using ZaldeVio.Contracts.LineDisplay.Messages;
using ZaldeVio.Contracts.LineDisplay.Models;
using ZaldeVio.Driver.HttpDrivers.Configuration;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Driver.HttpDrivers.LineDisplay
{
    [Export(typeof(ILineDisplayDriver))]
    public class LineDisplayHttpDriver : LineDisplayDriverBase
    {
        /// <summary>
        /// Code page 28591 is ISO-8859-1, which maps each byte 0 to 255 to the character with the
        /// same code, so decoding and then encoding gives back the original bytes; DisplayAsync
        /// depends on this round trip.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>
        /// Both names are lowercased on every read, so requests, log lines and the subscription
        /// channel all use the same lowercase form whatever case PluginContext holds; PluginContext
        /// must already be imported before any method reads them.
        /// </summary>
        private string NodeName { get { return PluginContext.NodeName.ToLower(); } }
        private string ServiceLogicalName { get { return PluginContext.ServiceLogicalName.ToLower(); } }

        [Import]
        public IPluginContext PluginContext { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// The initializer gives Trace a value before composition runs, while the other imported
        /// members stay null until composition sets them.
        /// </summary>
        [Import]
        public ITrace Trace { get; set; } = EmptyTrace.Instance;

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IRequestResponseMessageHub RequestResponseMessageHub { get; set; }

        /// <summary>
        /// Config is created here, not imported; its two timeout values are read afresh on every
        /// request, so a change to them takes effect on the next call.
        /// </summary>
        public readonly Config Config = new Config();
        
        public override async Task<LineDisplayStatus> DisableAsync()
        {
            Logger.WriteDebug(
                $"Calling DisableAsync for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            var request = new LineDisplayRequestMessage("Disable", NodeName, ServiceLogicalName);
            // Two separate limits are set: one for the device to acknowledge the request and one
            // for its full reply, e.g. configured values 5 and 30 give 5 and 30 seconds.
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            // The reply is typed as a status-changed message; only its Status is returned, and
            // only the Enabled flag is logged.
            LineDisplayStatusChangedMessage response =
                await RequestResponseMessageHub.PublishRequestAsync<LineDisplayStatusChangedMessage>(
                    request, publishRequestOptions);

            Logger.WriteDebug(
                $"Successfully called DisableAsync for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {response.Status.Enabled}");
            return response.Status;
        }

        public override async Task<LineDisplayStatus> DisplayAsync(byte[][] binaryLines, MarqueeType marqueeType)
        {
            // Each line is decoded as Latin-1, which maps every byte to one character, so bytes
            // above 127 come through unchanged. Every line, the first included, is prefixed with a
            // backslash: two lines "AB" and "CD" give "\AB\CD", and no lines give an empty string.
            // The marqueeType argument is not sent.
            string lines = binaryLines.Aggregate("", (current, binaryLine) => current + "\\" + Latin1.GetString(binaryLine));

            // The joined text is re-encoded as Latin-1, giving back the lines' own bytes, into the
            // same "Display" command that DisplayRawAsync uses, so the receiver tells the two apart
            // only by the data.
            var request = new LineDisplayRequestMessage("Display", NodeName, ServiceLogicalName) {  Data = Latin1.GetBytes(lines) };
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };
            // Unlike Enable, Disable and DisplayRaw, this call writes no log or trace line before
            // or after the request.
            LineDisplayStatusChangedMessage response =
                await RequestResponseMessageHub.PublishRequestAsync<LineDisplayStatusChangedMessage>(
                    request, publishRequestOptions);

            return response.Status;
        }

        /// <summary>
        /// The caller's bytes are sent unchanged under the same "Display" command, with none of the
        /// backslash prefixing or Latin-1 round trip that DisplayAsync applies; progress goes to
        /// Trace rather than Logger.
        /// </summary>
        public override async Task<LineDisplayStatus> DisplayRawAsync(byte[] rawBytes)
        {
            Trace.Write($"Calling DisplayRaw for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            var request = new LineDisplayRequestMessage("Display", NodeName, ServiceLogicalName) { Data = rawBytes };
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            LineDisplayStatusChangedMessage response =
                await RequestResponseMessageHub.PublishRequestAsync<LineDisplayStatusChangedMessage>(
                    request, publishRequestOptions);

            // The whole Status object is formatted into the trace text here, not just its Enabled
            // flag.
            Trace.Write(
                $"Successfully called DisplayRaw for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {response.Status}");
            return response.Status;
        }

        public override async Task<LineDisplayStatus> EnableAsync()
        {
            Logger.WriteDebug(
                $"Calling EnableAsync for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            var request = new LineDisplayRequestMessage("Enable", NodeName, ServiceLogicalName);
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            LineDisplayStatusChangedMessage response =
                await RequestResponseMessageHub.PublishRequestAsync<LineDisplayStatusChangedMessage>(
                    request, publishRequestOptions);

            Logger.WriteDebug(
                $"Successfully called EnableAsync for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {response.Status.Enabled}");
            return response.Status;
        }

        /// <summary>
        /// The reply is typed as LineDisplayMarqueeSupport itself and returned whole rather than
        /// unwrapped from a status message.
        /// </summary>
        public override async Task<LineDisplayMarqueeSupport> GetMarqueeSupportAsync()
        {
            var request = new LineDisplayRequestMessage("GetMarqueeSupport", NodeName, ServiceLogicalName);
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            LineDisplayMarqueeSupport response =
                await RequestResponseMessageHub.PublishRequestAsync<LineDisplayMarqueeSupport>(
                    request, publishRequestOptions);

            Logger.WriteDebug(
                $"Successfully called GetMarqueeSupportAsync for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {response}");
            return response;
        }

        public override async Task<LineDisplayStatus> GetStatusAsync()
        {
            // GetStatus reads the current state on demand, separate from the status messages
            // pushed to the subscription set up in OpenDevice.
            var request = new LineDisplayRequestMessage("GetStatus", NodeName, ServiceLogicalName);
            var publishRequestOptions = new PublishRequestOptions
            {
                AcknowledgmentTimeout = TimeSpan.FromSeconds(Config.DeviceAcknowledgmentTimeout.Value),
                ResponseTimeout = TimeSpan.FromSeconds(Config.DeviceResponseTimeout.Value)
            };

            LineDisplayStatusChangedMessage response =
                await RequestResponseMessageHub.PublishRequestAsync<LineDisplayStatusChangedMessage>(
                    request, publishRequestOptions);

            Logger.WriteDebug(
                $"Successfully called GetStatusAsync for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {response.Status}");
            return response.Status;
        }

        public override void OpenDevice()
        {
            Logger.WriteDebug(
                $"Initializing LineDisplay Driver for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            // The anonymous object identifies the channel to listen on: the lowercase node and
            // logical names plus the message type "StatusChanged"; its property names come from
            // the two properties and the MessageType member.
            var messageChannel = new
            {
                NodeName,
                ServiceLogicalName,
                MessageType = "StatusChanged"
            };

            // Each received status message is passed to OnLineDisplayStatusChangedMessageReceived,
            // which raises the driver's status event.
            MessageHub.Subscribe<LineDisplayStatusChangedMessage>(LineDisplayRequestMessage.LineDisplayDeviceTopic, messageChannel,
                OnLineDisplayStatusChangedMessageReceived);
        }

        public override void Dispose()
        {
            // Only the topic is given here, not the channel object used in OpenDevice; which
            // subscriptions this removes is decided by MessageHub.
            MessageHub.Unsubscribe(LineDisplayRequestMessage.LineDisplayDeviceTopic);
        }

        /// <summary>
        /// Runs when the device pushes a status change, independent of any request; it wraps the
        /// status in event args and raises the base class event through OnLineDisplayStatusChanged,
        /// tracing before and after.
        /// </summary>
        private void OnLineDisplayStatusChangedMessageReceived(LineDisplayStatusChangedMessage lineDisplayStatusChangedMessage)
        {
            Trace.Write($"Status message received from Line Display for node [{NodeName}] / logical name [{ServiceLogicalName}]");
            OnLineDisplayStatusChanged(new LineDisplayStatusChangedEventArgs { Status = lineDisplayStatusChangedMessage.Status });
            Trace.Write($"Line Display status: {lineDisplayStatusChangedMessage.Status.State}");
        }
    }
}
