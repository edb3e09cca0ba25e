/*
 * Keeps an in-memory list of product codes loaded from one XML file and reloads it whenever the
 * file is written. Start creates a watcher on the folder and filter, loads the file at once and
 * logs. Each LastWrite change resets the path and schedules a timer that calls UpdateList.
 * UpdateList parses the file through ProdOutageCollection, replaces ProductIds, publishes
 * ProductOutageModifiedMessage and, on success, disposes the timer. Start must run before Stop or
 * any Changed event, since both use the watcher it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ProductOutage
{
    [Export(typeof(IProductOutage))]
    public class ProductOutage : IProductOutage
    {
        private FileSystemWatcher _fileSystemWatcher;
        private string _filePathChanged;
        private ITimer _reloadTimer;
        private readonly TimeSpan _retryInterval = new TimeSpan(0, 0, 0, 0, 100);
        private readonly TimeSpan _dueTime = new TimeSpan(0, 0, 0, 0, 300);

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IScheduler Scheduler { get; set; }

        /// <summary>
        /// Starts empty, so callers get no codes until a load succeeds; a failed load leaves the
        /// previous list in place.
        /// </summary>
        public IEnumerable<int> ProductIds { get; private set; } = Enumerable.Empty<int>();

        public ProductOutage()
        {
            // Sets EmptyLogger.Instance as a default so Logger is never null before an imported
            // ILogger replaces it.
            Logger = EmptyLogger.Instance;
        }

        public void Start(string folder, string filter)
        {
            _fileSystemWatcher = new FileSystemWatcher(folder, filter);
            _fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
            _fileSystemWatcher.Changed += fileSystemWatcher_Changed;
            _fileSystemWatcher.IncludeSubdirectories = false;
            _fileSystemWatcher.EnableRaisingEvents = true;
            // The filter doubles as the file name here, so the first load only finds the file when
            // the filter names one file.
            _filePathChanged = Path.Combine(folder, filter);
            UpdateList();

            Logger.Write(Logs.StartFileWatch, _fileSystemWatcher.Path, _fileSystemWatcher.Filter);
        }

        public void Stop()
        {
            _fileSystemWatcher.EnableRaisingEvents = false;
            _fileSystemWatcher.Dispose();
            _reloadTimer?.Dispose();
            Logger.Write(Logs.StopFileWatch, _fileSystemWatcher.Path, _fileSystemWatcher.Filter);
        }

        private void UpdateList()
        {
            try
            {
                // Raising is paused while the file is read and turned back on in the finally
                // block, whether the load succeeded or not.
                _fileSystemWatcher.EnableRaisingEvents = false;
                using (var fileStream = File.Open(_filePathChanged, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var textStream = new StreamReader(fileStream);
                    var xml = textStream.ReadToEnd();
                    fileStream.Close();
                    // ToList materializes the codes, so ProductIds holds a fixed list rather than
                    // a query over the parsed document.
                    ProductIds = ProdOutageCollection.FromXml(xml).Items.Select(i => i.Code).ToList();
                }
                MessageHub.PublishAsync(new ProductOutageModifiedMessage());
                // The timer is disposed only after a successful parse and publish, which ends the
                // retries; on an exception this line is skipped and the timer fires again. The
                // first load from Start has no timer, so a failure there is only logged.
                _reloadTimer?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Write(Logs.ParsingFile, ex.ToString());
            }
            finally
            {
                _fileSystemWatcher.EnableRaisingEvents = true;
            }
        }

        private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Mono's watcher gives the file's full path as its Name (and the folder twice in FullPath).
            _filePathChanged = Path.Combine(_fileSystemWatcher.Path, Path.GetFileName(e.Name));
            // Reloads after 300 ms instead of at once, so the writer can finish and the burst of
            // Changed events one save raises can settle first (each restarts the wait); a failed
            // load is retried every 100 ms until one succeeds.
            Interlocked.Exchange(ref _reloadTimer, Scheduler.CreateTimer("OutagePackage", UpdateList, _dueTime, _retryInterval))?.Dispose();
        }
    }
}
