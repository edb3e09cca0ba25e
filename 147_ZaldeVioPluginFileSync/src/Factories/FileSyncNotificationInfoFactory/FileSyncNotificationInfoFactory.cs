/*
 * Builds a notification record from a file path and an action. When the file exists under the
 * configured data folder, the record is stamped with the file's last write time in UTC. The record
 * keeps the caller's path exactly as given; only the existence check uses the resolved full path.
 */
using System.ComponentModel.Composition;
using System.IO.Abstractions;
using ZaldeVio.Contracts.FileSync.Enum;
using ZaldeVio.Contracts.FileSync.Extensions;
using ZaldeVio.Contracts.FileSync.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Plugin.FileSync.Factories.FileSystemFactory;

namespace ZaldeVio.Plugin.FileSync.Factories.FileSyncNotificationInfoFactory
{
    [Export(typeof(IFileSyncNotificationInfoFactory))]
    public class FileSyncNotificationInfoFactory : IFileSyncNotificationInfoFactory
    {
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IFileSystemFactory FileSystemFactory { get; set; }

        public FileSyncNotificationInfo CreateNew(string filePath, FileSyncActions action)
        {
            IFileInfo fileInfo = FileSystemFactory
                .CreateNew()
                .FileInfo
                .FromFileName(filePath.CalculateFullPath(SystemProperties.Get(DefaultSystemProperties.DataFolder)));

            // LastWriteTimeUtc is null when the file is missing, and a receiver that sees null
            // skips the download.
            return new FileSyncNotificationInfo
            {
                FilePath = filePath,
                Action = action,
                LastWriteTimeUtc = fileInfo.Exists
                    ? (System.DateTime?) fileInfo.LastWriteTimeUtc
                    : null
            };
        }

    }
}
