/*
 * Wraps sync records in messages on the message hub, stamped with this instance's name as origin,
 * and sends catch-up requests the same way. PublishAsync is not awaited, so calls return without
 * waiting for the publish to finish.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.FileSync;
using ZaldeVio.Contracts.FileSync.Messages;
using ZaldeVio.Contracts.FileSync.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.FileSync.Services
{
    [Export(typeof(INotifier))]
    public class Notifier : INotifier
    {
        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
		public IPluginContext PluginContext { get; set; }

        [Import]
        public ILogger Logger { get; set; }

		/// <summary>
		/// A single record is sent as a one-element batch.
		/// </summary>
		public void Notify(FileSyncNotificationInfo fileSyncNotificationInfo, string destinationInstanceName = null)
		{
			Notify(new [] {fileSyncNotificationInfo}, destinationInstanceName);
		}

		public void Notify(IEnumerable<FileSyncNotificationInfo> fileSyncNotificationInfos, string destinationInstanceName = null)
		{
			// A null destination leaves the message as a broadcast, which subscribers accept.
			var message =
				new FileSyncNotificationMessage
				{
					OriginInstanceName = PluginContext.InstanceName,
					DestinationInstanceName = destinationInstanceName,
					Infos = fileSyncNotificationInfos
				};

			Logger.WriteDebug("Sending file sync notification message.");

			MessageHub.PublishAsync(message);
		}

		public void CatchUp()
		{
			MessageHub.PublishAsync(new FileSyncCatchUpMessage {InstanceName = PluginContext.InstanceName});
		}
    }
}
