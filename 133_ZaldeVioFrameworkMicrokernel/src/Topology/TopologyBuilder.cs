/*
 * Assembles a Topology XML element from the data folder's topology file, letting each imported
 * topology element produce its own child from that file, and raises Changed when the file or any
 * element reports a change. Notifications from the file watcher and from the elements all pass
 * through OnChanged into one debounced callback. That callback waits until each reported file is
 * unlocked or gone before raising Changed. WatchForChanges creates the callback, so it runs before
 * notifications are forwarded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Debounce;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Topology.Elements;
using ZaldeVio.Framework.Microkernel.Utility;
using ZaldeVio.Framework.Microkernel.Wrappers.IO;

namespace ZaldeVio.Framework.Microkernel.Topology
{
    [Export(typeof(ITopologyBuilder))]
    public class TopologyBuilder : ITopologyBuilder
    {
        [ImportMany]
        public IEnumerable<ITopologyElement> TopologyElements { get; set; }

        [Import]
        public IEndpointsElement TopologyEndpointsElement { get; set; }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal IFileSystemWatcherFactory FileSystemWatcherFactory { get; set; }

        [Import]
        public IFile FileWrapper { get; set; }

        [Import]
        internal IDebouncer Debouncer { get; set; }

        private readonly Lazy<string> _topologyFileName;
        private readonly Lazy<string> _dataFolder;
        private Action<string> _debouncedChanged;
        private readonly Lazy<IFileSystemWatcher> _lazyFileSystemWatcher;

        public TopologyBuilder()
        {
            // Lazy because SystemProperties is a property import, set only after the constructor
            // has run.
            _dataFolder = new Lazy<string>(() => SystemProperties.Get(DefaultSystemProperties.DataFolder));
            _topologyFileName = new Lazy<string>(() => SystemProperties.Get(DefaultSystemProperties.TopologyFile));

            // Created on the first call to WatchForChanges or StopWatchingChanges; created,
            // changed and deleted events of the topology file all feed OnChanged.
            _lazyFileSystemWatcher = new Lazy<IFileSystemWatcher>(() =>
                {
                    var watcher = FileSystemWatcherFactory.CreateNew(_dataFolder.Value, _topologyFileName.Value);
                    watcher.Created += OnChanged;
                    watcher.Changed += OnChanged;
                    watcher.Deleted += OnChanged;
                    return watcher;
                });
        }

        public XElement Build()
        {
            XElement topologyXmlElement = null;
            var topologyFileFullName = Path.Combine(_dataFolder.Value, _topologyFileName.Value);

            // If the file is absent, each element is still called, with null, and may supply data
            // on its own.
            if (File.Exists(topologyFileFullName))
            {
                Logger.WriteDebug("Loading topology data from {0}".Fmt(topologyFileFullName));
                topologyXmlElement = XElement.Load(topologyFileFullName);
            }

            // Elements returning null are dropped; the rest keep the order of TopologyElements.
            List<XElement> elementsFromTopologyTag = TopologyElements.Select(topologyElement =>
                topologyElement.Get(topologyXmlElement)).Where(a => a != null).ToList();

            // no topology element provided any information.
            if (!elementsFromTopologyTag.Any())
            {
                Logger.WriteDebug("There is no information provided by xml files to build topology.");
                return null;
            }

            // For example, two elements returning A and B give a Topology root with A then B as
            // children.
            XElement topologyFromTopologyTags = new XElement("Topology");
            foreach (var xElement in elementsFromTopologyTag)
            {
                topologyFromTopologyTags.Add(xElement);
            }
            return topologyFromTopologyTags;
        }

        public void WatchForChanges()
        {
            var directory = new DirectoryInfo(_dataFolder.Value);
            // Without the folder, neither the debouncer nor the watcher is set up.
            if (!directory.Exists)
            {
                Logger.WriteDebug("The DataFolder {0} was not found, no topology change will be watched."
                    .Fmt(_dataFolder.Value));
                return;
            }

            // OnChanged calls arriving close together, per the 30 given to the debouncer, reach
            // DebouncedChange as one set of paths.
            _debouncedChanged = Debouncer.Debounce<string>(DebouncedChange, 30);
            _lazyFileSystemWatcher.Value.EnableRaisingEvents();
            foreach (var topologyElement in TopologyElements)
            {
                // Element changes share OnChanged, so their paths join the same debounced batch.
                topologyElement.Changed += OnChanged;
                topologyElement.WatchForChanges();
            }
        }

        private void DebouncedChange(ISet<string> paths)
        {
            // Changed is raised only when every path in the batch could be read; otherwise the
            // batch is only logged.
            if (TryReadChangedTopologyFiles(paths))
            {
                if (null != Changed)
                {
                    Changed();
                }
            }
            else
            {
                Logger.WriteDebug("It was impossible to read the topology changes. " +
                                  "It seems that the file is exclusively locked by another resource.");
            }
        }

        public void StopWatchingChanges()
        {
            _lazyFileSystemWatcher.Value.DisableRaisingEvents();
            foreach (var topologyElement in TopologyElements)
            {
                topologyElement.StopWatchingChanges();
            }
        }

        public void UpdateEndpointPeripherals(string endpointId, IEnumerable<EndpointPeripheral> endpointPeripherals)
        {
            TopologyEndpointsElement.UpdateEndpointPeripherals(endpointId, endpointPeripherals);
        }

        private void OnChanged(object sender, FileSystemEventArgs args)
        {
            Logger.WriteDebug("Topology changes detected at file: {0}".Fmt(args.Name));
            _debouncedChanged(args.FullPath);
        }

        private bool TryReadChangedTopologyFiles(IEnumerable<string> paths)
        {
            // All stops at the first path that stays locked, so later paths are not waited on.
            return paths.All(path => TryReadChangedTopologyFile(new FileInfo(path)));
        }

        private bool TryReadChangedTopologyFile(FileInfo fileInfo)
        {
            Logger.WriteDebug("Trying to read topology changes at file {0}".Fmt(fileInfo.FullName));
            var canReadTopologyChanges = false;
            // A missing file counts as readable. With 10 retries and 500 ms, the check runs up to
            // 11 times with 9 sleeps, about 4.5 seconds.
            SleepWait.WaitUntil(() => canReadTopologyChanges = !fileInfo.Exists ||
                                                               !FileWrapper.IsLocked(fileInfo), 10, 500);
            return canReadTopologyChanges;
        }

        #region Implementation of ITopologyBuilder

        /// <summary>
        /// Raised with no arguments once a debounced batch of changed files is readable.
        /// </summary>
        public event TopologyChangedEventHandler Changed;

        #endregion
    }
}
