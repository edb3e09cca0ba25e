/*
 * Contract for turning a watched file path and a sync action into a notification record that can
 * be published.
 */
using ZaldeVio.Contracts.FileSync.Enum;
using ZaldeVio.Contracts.FileSync.Model;

namespace ZaldeVio.Plugin.FileSync.Factories.FileSyncNotificationInfoFactory
{
    public interface IFileSyncNotificationInfoFactory
    {
        FileSyncNotificationInfo CreateNew(string filePath, FileSyncActions action);
    }
}
