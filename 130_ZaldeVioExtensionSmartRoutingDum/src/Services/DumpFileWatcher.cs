/*
 * Watches a temp/SmartRoutingDumps folder under the configured output folder, including
 * subfolders, for .txt files and turns each file event into a DumpMessage published on the message
 * hub. The constructor creates the folder if needed and routes create, change, delete and rename
 * events into one publish method. Start enables events and then publishes every file already
 * present, so subscribers see both existing files and later changes. Stop only pauses events;
 * Dispose releases the watcher.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using ZaldeVio.Extension.SmartRouting.DumpUi.Messages;
using ZaldeVio.Extension.SmartRouting.DumpUi.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Extension.SmartRouting.DumpUi.Services
{
    [Export(typeof(IDumpFileWatcher))]
    public class DumpFileWatcher : IDisposable, IDumpFileWatcher
    {
        private readonly FileSystemWatcher watcher;
        private bool disposed;
        private readonly string _outputFolder;
        private readonly IMessageHub messageHub;

        #region public

        [ImportingConstructor]
        public DumpFileWatcher(ISystemProperties systemProperties, IMessageHub messageHub)
        {
            this.messageHub = messageHub;

            // The output folder property must be set, since Path.Combine throws on a null
            // argument.
            var outputDir = systemProperties.Get(DefaultSystemProperties.OutputFolder, null);
            _outputFolder = Path.Combine(outputDir, "temp", "SmartRoutingDumps");

            // The folder must exist before it is assigned to FileSystemWatcher.Path, which rejects
            // a missing directory; CreateDirectory also creates the intermediate temp folder.
            if (!Directory.Exists(_outputFolder))
            {
                Directory.CreateDirectory(_outputFolder);
            }

            watcher = new FileSystemWatcher
            {
                Path = _outputFolder,
                NotifyFilter =
                    NotifyFilters.FileName
                    | NotifyFilters.DirectoryName
                    | NotifyFilters.LastWrite
                    | NotifyFilters.LastAccess,
                Filter = "*.txt",
                IncludeSubdirectories = true
            };

            watcher.Changed += OnChanged;
            watcher.Created += OnChanged;
            watcher.Deleted += OnChanged;
            watcher.Renamed += OnRenamed;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            watcher.EnableRaisingEvents = true;
            PublishAsyncOldFiles();
        }

        public void Stop()
        {
            watcher.EnableRaisingEvents = false;
        }

        /// <summary>
        /// The folder of the dump files that are watched and served.
        /// </summary>
        public string Folder
        {
            get { return _outputFolder; }
        }

        public void PublishAsyncOldFiles()
        {
            // Reuses the watcher's own path and filter with AllDirectories so the initial sweep
            // covers the same files as the live events.
            var files = Directory.GetFiles(watcher.Path, watcher.Filter, SearchOption.AllDirectories);
            foreach (var file in files)
            {
                var fileInfo = new FileInfo(file);
                // Existing files get change type All, which sets them apart from real created,
                // changed, deleted or renamed events.
                PublishAsync(new FileSystemEventArgs(WatcherChangeTypes.All, fileInfo.DirectoryName, fileInfo.Name));
            }
        }

        #endregion

        #region protected

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                watcher.Dispose();
            }

            disposed = true;
        }

        #endregion

        #region Private

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            PublishAsync(e);
        }

        /// <summary>
        /// RenamedEventArgs derives from FileSystemEventArgs, so renames share the publish path.
        /// </summary>
        private void OnRenamed(object source, RenamedEventArgs e)
        {
            PublishAsync(e);
        }

        private void PublishAsync(FileSystemEventArgs e)
        {
            var fullName = Path.GetFullPath(e.FullPath);
            var dumpFile = new DumpFile(e.FullPath)
            {
                ChangeType = e.ChangeType
            };

            // Only rename events carry a previous path and name.
            if (e is RenamedEventArgs renameEvent)
            {
                dumpFile.OldFullName = Path.GetFullPath(renameEvent.OldFullPath);
                dumpFile.OldName = renameEvent.OldName;
            }

            messageHub.PublishAsync(new DumpMessage { DumpFile = dumpFile });
        }

        #endregion
    }
}
