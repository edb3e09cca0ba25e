/*
 * Relays bump bar status changes from the driver to the plugin message hub. OnStart subscribes to
 * the driver's status event and opens the web host, and OnUnload removes that subscription. Each
 * event stores its status and message id in shared fields. It then publishes a message stamped
 * with the node name and service logical name.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.BumpBar;
using ZaldeVio.Contracts.BumpBar.Messages;
using ZaldeVio.Contracts.BumpBar.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.BumpBar
{
    [Export(typeof(IBumpBar))]
    public class BumpBarPlugin : BumpBarBase
    {
        private const string StatusErrorMessage = "Exception occurred while trying to retrieve the BumpBar status for driver on node {0} and logical name {1}. Error message: {2}. Stack Trace: {3}";

        /// <summary>
        /// Placeholder driver and logger keep these properties non-null until the container sets
        /// the imported properties.
        /// </summary>
        public BumpBarPlugin()
        {
            BumpBarDriver = new NullBumpBarDriver();
            Logger = EmptyLogger.Instance;
        }

        [Import]
        public IBumpBarDriver BumpBarDriver { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        [Import]
        public IWebHostService WebHostService { get; set; }

        /// <summary>
        /// Written by the event handler and read back by PublishBumpBarStateChanged, which builds
        /// its message from these fields rather than from the event arguments.
        /// </summary>
        private volatile BumpBarStatus _bumpBarStatus;
        private volatile string _messageId;

        public override void OnStart()
        {
            BumpBarDriver.BumpBarStatusChanged += OnBumpBarStateChanged;

            WebHostService.Open();
        }

        public override void OnUnload()
        {
            // Detaches the handler added in OnStart so the driver no longer holds or calls this
            // plugin.
            BumpBarDriver.BumpBarStatusChanged -= OnBumpBarStateChanged;
        }

        private void OnBumpBarStateChanged(object sender, BumpBarStatusChangedEventArgs e)
        {
            _bumpBarStatus = e.Status;
            _messageId = e.MessageId;
            PublishBumpBarStateChanged();
        }

        private void PublishBumpBarStateChanged()
        {
            var bumpBarMessage = new BumpBarStatusChangedMessage(PluginContext.NodeName,
                                                                 PluginContext.ServiceLogicalName)
                                     {
                                         Status = _bumpBarStatus,
                                         MessageId = _messageId
                                     };

            Logger.WriteDebug(string.Format("Publishing BumpBar state changed message. LastKeyPressed: [{0}] MessageId: [{1}]", 
                _bumpBarStatus.LastKeyPressed, _messageId));

            // The call's return value is not kept, so publishing does not block the driver's
            // event.
            MessageHub.PublishAsync(bumpBarMessage);
        }
    }
}
