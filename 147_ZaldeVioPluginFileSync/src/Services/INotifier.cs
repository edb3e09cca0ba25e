/*
 * Publishes sync records to other instances, either broadcast or addressed to one instance, and
 * asks them to catch up.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.FileSync.Model;

namespace ZaldeVio.Plugin.FileSync.Services
{
	public interface INotifier
	{
		void Notify(FileSyncNotificationInfo fileSyncNotificationInfo, string destinationInstanceName = null);

		void Notify(IEnumerable<FileSyncNotificationInfo> fileSyncNotificationInfos, string destinationInstanceName = null);

		void CatchUp();
	}
}
