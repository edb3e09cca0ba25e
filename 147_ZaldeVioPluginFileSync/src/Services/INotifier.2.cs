/*
 * Declares a contract for sending file sync notifications, one or many at a time, optionally to a
 * named destination instance.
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
