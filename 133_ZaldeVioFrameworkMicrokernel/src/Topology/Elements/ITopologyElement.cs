/*
 * A disposable, named topology part that picks its XElement out of the full topology XML. It can
 * start and stop watching for changes, and its Changed event carries file system event args.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace ZaldeVio.Framework.Microkernel.Topology.Elements
{
    public delegate void TopologyElementChangedEventHandler(object sender, FileSystemEventArgs args);
    
    public interface ITopologyElement : IDisposable
    {
        event TopologyElementChangedEventHandler Changed;
        string Name { get; }
        XElement Get(XElement topologyXml);
        void WatchForChanges();
        void StopWatchingChanges();
    }
}
