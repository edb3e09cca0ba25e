/*
 * Forwards bump bar status messages from the internal message hub to the driver's status-changed
 * event. OpenDevice subscribes on the "BumpBarDevice" topic. Each message that arrives is logged
 * and raised again through OnBumpBarStatusChanged, carrying its status and message id. Dispose
 * removes the subscription by topic. PluginContext and MessageHub must be imported before either
 * call, and OpenDevice must run before any status arrives.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.BumpBar;
using ZaldeVio.Contracts.BumpBar.Messages;
using ZaldeVio.Contracts.BumpBar.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Driver.HttpDrivers.BumpBar
{
    [Export(typeof(IBumpBarDriver))]
    public class BumpBarHttpDriver : BumpBarDriverBase
    {
        public const string BumpBarDeviceTopic = "BumpBarDevice";

        /// <summary>
        /// Lowercased again on every read, so a null PluginContext or NodeName throws here when any
        /// log line or token is built.
        /// </summary>
        private string NodeName => PluginContext.NodeName.ToLower();
        private string ServiceLogicalName => PluginContext.ServiceLogicalName.ToLower();

        [Import]
        public IPluginContext PluginContext { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        public BumpBarHttpDriver()
        {
            // EmptyLogger.Instance stays the logger until composition assigns the imported one.
            Logger = EmptyLogger.Instance;
        }

        public override void OpenDevice()
        {
            Logger.WriteDebug($"Calling {nameof(OpenDevice)} for node [{NodeName}] / logical name [{ServiceLogicalName}].");

            // The anonymous token passes the lowercased node and logical names, plus the event
            // name, to Subscribe along with the topic.
            var token = new { NodeName, ServiceLogicalName, EventName = "StatusChanged" };
            MessageHub.Subscribe<BumpBarStatusChangedMessage>(
                BumpBarDeviceTopic,
                token,
                OnBumpBarStatusChangedMessageReceived);
        }

        public override void Dispose()
        {
            // Only the topic is passed here, not the token used in OpenDevice.
            MessageHub.Unsubscribe(BumpBarDeviceTopic);
        }

        private void OnBumpBarStatusChangedMessageReceived(BumpBarStatusChangedMessage bumpBarStatusChangedMessage)
        {
            Logger.WriteDebug($"Status message received from BumpBar for node [{NodeName}] / logical name [{ServiceLogicalName}] / LastKeyPressed [{bumpBarStatusChangedMessage.Status.LastKeyPressed}] / MessageId: [{bumpBarStatusChangedMessage.MessageId}]");

            OnBumpBarStatusChanged(new BumpBarStatusChangedEventArgs { Status = bumpBarStatusChangedMessage.Status, MessageId = bumpBarStatusChangedMessage.MessageId });
        }
    }
}
