using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Topology.Elements
{
    /// <summary>
    /// Wraps and provides a services API to a services topology element. 
    /// So it is possible to access a services topology element using a 
    /// a services API instead of directly dealing with the underlying XML.
    /// This type is intend to be the foundation to the services API. 
    /// It supports services topology data querying as well as changing the topology element.
    /// It can also provides data changed notification using events.
    /// </summary>
    public abstract class TopologyElementBase : ITopologyElement, IDisposable
    {
        /// <summary>
        /// Event handler to topology element changed notifications.
        /// </summary>
        public event TopologyElementChangedEventHandler Changed;

        private readonly string _topologyFileName;
        private readonly Lazy<string> _dataFolder;
        private readonly Lazy<IFileSystemWatcher> _lazyFileSystemWatcher;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="name">Name.</param>
        protected TopologyElementBase(string name)
        {
            Name = name;
            _topologyFileName = name + ".xml";
            // Lazy so SystemProperties, set by MEF import after construction, is read only on
            // first use.
            _dataFolder = new Lazy<string>(() => SystemProperties.Get<string>(DefaultSystemProperties.DataFolder));
            // The watcher is created on first WatchForChanges or StopWatchingChanges call, after
            // imports are satisfied; Dispose only tears it down if it was created.
            _lazyFileSystemWatcher = new Lazy<IFileSystemWatcher>(() =>
            {
                IFileSystemWatcher fsw = FileSystemWatcherFactory.CreateNew(_dataFolder.Value, _topologyFileName);
                fsw.Created += OnChanged;
                fsw.Changed += OnChanged;
                fsw.Deleted += OnChanged;
                return fsw;
            });
        }

        /// <summary>
        /// Element name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// System properties.
        /// </summary>
        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Logging. 
        /// </summary>
        [Import]
        internal ILogger Logger { get; set; }

        /// <summary>
        /// File system watcher. 
        /// </summary>
        [Import]
        internal IFileSystemWatcherFactory FileSystemWatcherFactory { get; set; }

        /// <summary>
        /// Gets a sub tree of the passed topology.
        /// </summary>
        /// <param name="topologyXml">Topology.</param>
        public XElement Get(XElement topologyXml)
        {
            // Only direct children of the passed topology are searched, matching the name
            // case-insensitively; a null topology yields no core element.
            XElement coreElement = topologyXml?.Elements().FirstOrDefault(a => a.Name.LocalName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));

            string topologyPath = Path.Combine(_dataFolder.Value, _topologyFileName);
            XElement customElement = null;
            // The element file is reread on every call, so edits picked up by the watcher are seen
            // on the next Get.
            if (File.Exists(topologyPath))
            {
                Logger.WriteDebug($"Loading topology element {Name} data from {topologyPath}");
                customElement = XElement.Load(topologyPath);
            }
            // Null is returned only when neither source has the element; an empty element still
            // yields an empty result.
            if (coreElement == null && customElement == null)
            {
                return null;
            }

            // Children are appended core first, then element file, so readers taking the last
            // match see the element file's entries winning.
            var result = new XElement(Name);
            coreElement?.Elements().Each(result.Add);
            customElement?.Elements().Each(result.Add);

            return result;
        }

        /// <summary>
        /// Starts watching for changes.
        /// </summary>
        public void WatchForChanges()
        {
            _lazyFileSystemWatcher.Value.EnableRaisingEvents();
        }

        /// <summary>
        /// Stops watching for changes.
        /// </summary>
        public void StopWatchingChanges()
        {
            _lazyFileSystemWatcher.Value.DisableRaisingEvents();
        }

        private void OnChanged(object sender, FileSystemEventArgs args)
        {
            Changed?.Invoke(sender, args);
        }

        /// <summary>
        /// Dispose method. 
        /// </summary>
        public void Dispose()
        {
            // Only a watcher already created is disposed; reading Value here would create one just
            // to dispose it.
            if (_lazyFileSystemWatcher.IsValueCreated)
            {
                IFileSystemWatcher fileSystemWatcher = _lazyFileSystemWatcher.Value;
                // Events are disabled and handlers detached before disposal so no late
                // notification reaches a disposed element.
                fileSystemWatcher.DisableRaisingEvents();

                fileSystemWatcher.Created -= OnChanged;
                fileSystemWatcher.Changed -= OnChanged;
                fileSystemWatcher.Deleted -= OnChanged;
                fileSystemWatcher.Dispose();
            }
        }
    }
}
