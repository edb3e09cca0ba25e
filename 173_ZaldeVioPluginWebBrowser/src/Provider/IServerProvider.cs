/*
 * Contract for locating a reachable server and reporting changes through events. UpdateData and
 * the settings properties feed the search. ForceLoadServerAndReturnStatus and
 * CheckIfServerIsRunning rescan, and SetBlankServer switches to a blank page. GetUrl builds the
 * address that is probed and displayed.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public interface IServerProvider
    {
        IServer GetLastServer();
        string GetUrl(IServer server);
        event EventHandler NoValidServerAvailable;
        event EventHandler<ValidServerEventArgs> ValidServerFound;
        string NodeName { get; set; }
        string PluginName { get; set; }
        string QueryString { get; set; }
        bool Hidden { get; set; }
        /// <summary>
        /// Replaces the node, plugin, query string and hidden flag together before the next search.
        /// </summary>
        void UpdateData(string NodeName, string PluginName, string QueryString, bool Hidden);
        bool ForceLoadServerAndReturnStatus();
        void CheckIfServerIsRunning();
        string ServicePath { get; set; }
        bool UsePreConfiguredServers { get; set; }
        TimeSpan ServerVerificationPeriod { get; set; }
        TimeSpan RequestWaitTime { get; set; }
        IEnumerable<IServer> ConfiguredServers { get; set; }
        void SetBlankServer();
    }
}
