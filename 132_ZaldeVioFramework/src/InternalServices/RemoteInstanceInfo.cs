using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.InternalServices
{
    /// <summary>
    /// Another instance known to this one, with the plugins it announced.
    /// </summary>
    [Serializable]
    public class RemoteInstanceInfo
    {
        public RemoteInstanceInfo()
        {
            Plugins = new List<RemotePluginInfo>();
        }

        public string Name { get; set; }
        public Uri HttpUri { get; set; }
        public DateTime LastContactUtc { get; set; }
        public IList<RemotePluginInfo> Plugins { get; set; }
    }

    /// <summary>
    /// A plugin that runs on a remote instance.
    /// </summary>
    [Serializable]
    public class RemotePluginInfo
    {
        public string AssemblyFile { get; set; }
        public string ShortName { get; set; }
        public string NodeName { get; set; }
        public string ServiceLogicalName { get; set; }
        public string Alias { get; set; }
        public Version Version { get; set; }
        public string WebHostPath { get; set; }
    }

    /// <summary>
    /// A route from one instance to another, by instance name.
    /// </summary>
    [Serializable]
    public class RouteInfo
    {
        public string From { get; set; }
        public string To { get; set; }
    }
}
