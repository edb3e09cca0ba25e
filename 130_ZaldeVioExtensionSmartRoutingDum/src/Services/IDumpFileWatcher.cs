/*
 * A watcher over a dump folder; the controller reads Folder and triggers PublishAsyncOldFiles.
 */
namespace ZaldeVio.Extension.SmartRouting.DumpUi.Services
{
    public interface IDumpFileWatcher
    {
        void Start();
        void Stop();
        void PublishAsyncOldFiles();
        string Folder { get; }
    }
}
