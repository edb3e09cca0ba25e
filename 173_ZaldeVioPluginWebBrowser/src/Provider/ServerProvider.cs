/*
 * Finds a reachable HTTP endpoint for the chosen plugin and node, keeps checking it, and raises
 * ValidServerFound with its URL or NoValidServerAvailable when none answers. When
 * UsePreConfiguredServers is true, candidates come from ConfiguredServers. Otherwise they are
 * remote instances that host the plugin, followed by the local host. Candidates are probed in
 * order with a GET that must return 200 OK within RequestWaitTime. The chosen server goes into
 * LastServer, whose setter restarts the timer that calls CheckIfServerIsRunning. Set UpdateData
 * and ServicePath before searching, since both feed the candidate filter and the URL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.WebBrowser.Config;
using ZaldeVio.Plugin.WebBrowser.Helpers;

namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    [Export(typeof (IServerProvider))]
    public class ServerProvider : IServerProvider, IDisposable
    {
        
        #region properties
        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public IScheduler Scheduler { get; set; }

        [Import]
        public IPluginMonitor PluginMonitor { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        private string _servicePath;

        public string ServicePath
        {
            get { return _servicePath; }
            // PathPrefix is read when the value is assigned, so SystemProperties must already be
            // imported. For example, prefix "api" and value "browser" store "api/browser", while
            // null or "" store just the prefix.
            set { _servicePath = string.IsNullOrEmpty(value) ? PathPrefix : "{0}/{1}".Fmt(PathPrefix, value); }
        }

        public string NodeName { get; set; }

        public string PluginName { get; set; }
        public string QueryString { get; set; }

        public bool Hidden { get; set; }

        private ITimer ServerVerificationTimer { get; set; }

        public string PathPrefix
        {
            get { return SystemProperties.Get<string>(DefaultSystemProperties.HttpPrefix); }
        }

        public bool UsePreConfiguredServers { get; set; }

        public TimeSpan ServerVerificationPeriod { get; set; }

        public TimeSpan RequestWaitTime { get; set; }

        public IEnumerable<IServer> ConfiguredServers { get; set; }

        public int LocalPort
        {
            get { return SystemProperties.Get<int>(DefaultSystemProperties.HttpPort); }
        }

        private IServer _lastServer;

        public IServer LastServer
        {
            get { return _lastServer; }
            set
            {
                // Assigning the same reference leaves the timer running. Any new object, including
                // each fresh InvalidServer or RemoteInstanceServer from a rescan, disposes the old
                // timer and starts a new one. The new timer uses the ServerVerificationPeriod held
                // at that moment as both its due time and its period. Without a Scheduler the
                // value is stored but nothing is scheduled.
                if (value == _lastServer)
                    return;
                if (Scheduler != null)
                {
                    if (ServerVerificationTimer != null)
                        ServerVerificationTimer.Dispose();
                    ServerVerificationTimer = Scheduler.CreateTimer("ServerVerification", CheckIfServerIsRunning,
                        ServerVerificationPeriod, ServerVerificationPeriod);
                }

                _lastServer = value;
            }
        }

        private IEnumerable<IServer> RemoteInstances
        {
            get
            {
                // Keeps remote instances that host a plugin whose short name is not blank and
                // equals PluginName ignoring case, and whose node equals NodeName or is blank
                // along with it.
                var ris =
                    Microkernel.GetRemoteInstances()
                        .Where(
                            remoteInstanceInfo =>
                                remoteInstanceInfo.Plugins.Any(
                                    p => ComparisonHelper.CompareNotNullAndIgnoreCase(p.ShortName, PluginName) && ComparisonHelper.CompareNullOrIgnoreCase(p.NodeName, NodeName)));

                foreach (var remoteInstanceInfo in ris)
                    yield return new RemoteInstanceServer(remoteInstanceInfo.HttpUri.AbsoluteUri.Replace(remoteInstanceInfo.HttpUri.AbsolutePath, string.Empty));

                // The local host comes last, and only when a plugin loaded here passes the same
                // name and node rules.
                if (PluginMonitor.PluginsLoaded(false).ToList().Any(p => ComparisonHelper.CompareNotNullAndIgnoreCase(p.ShortName, PluginName) && ComparisonHelper.CompareNullOrIgnoreCase(p.Node, NodeName)))
                    yield return new RemoteInstanceServer("http://localhost:{0}".Fmt(LocalPort)) {IsLocalhost = true};

            }
        }
        

        public IEnumerable<IServer> Servers
        {
            get
            {
                // OrderBy puts IsLocalhost false before true, so remote instances are tried before
                // the local one.
                if (!UsePreConfiguredServers)
                    return RemoteInstances.OrderBy(e => e.IsLocalhost);
                return ConfiguredServers;
            }
        }
#endregion

        #region events

        public event EventHandler NoValidServerAvailable;

        public event EventHandler<ValidServerEventArgs> ValidServerFound;

        /// <summary>
        /// Timer callback. It does nothing while Hidden and stays silent while the current server
        /// still answers. Otherwise it rescans and notifies, so NoValidServerAvailable is raised
        /// again on each tick while nothing answers.
        /// </summary>
        public void CheckIfServerIsRunning()
        {
            if (Hidden)
                return;

            if (IsUp()) return;
            LastServer = GetServer(true);
            NotifyServerChanged();
        }

        private void NotifyServerChanged(string urlString = null)
        {
            // A given urlString replaces the URL built from LastServer. Handlers run synchronously
            // on the calling thread.
            var isInvalidServer = LastServer is InvalidServer;
            if (isInvalidServer && NoValidServerAvailable != null)
                NoValidServerAvailable.Invoke(this, new EventArgs());
            else if (!isInvalidServer && ValidServerFound != null)
            {
                var url = urlString ?? GetUrlFromServer(LastServer);
                ValidServerFound.Invoke(this, new ValidServerEventArgs(url));
            }
        }

        #endregion
        

        #region methods
        
        public bool ForceLoadServerAndReturnStatus()
        {
            LastServer = GetServer(true);
            NotifyServerChanged();

            // True when the forced scan found a server that answered.
            return !(LastServer is InvalidServer);
        }

        public void SetBlankServer()
        {
            LastServer = new BlankServer();
            NotifyServerChanged(LastServer.Url);
        }

        public IServer GetLastServer()
        {
            // Returns the cached server unless there is none or it is an InvalidServer, in which
            // case it scans. It raises no events.
            return GetServer(false);
        }

        private IServer GetServer(bool forceCheck)
        {
            if (!forceCheck && LastServer != null && !(LastServer is InvalidServer))
                return LastServer;

            LastServer = GetServerInstance();
            return LastServer;
        }

        private bool IsUp()
        {
            var lastServer = LastServer;
            if (lastServer == null || lastServer is InvalidServer)
                return false;

            // Each call costs one full HTTP probe of the current server.
            return CheckServer(lastServer) != null;
        }

        private IServer GetServerInstance()
        {
            IServer validServer = null;
            // Probes one candidate at a time and stops at the first that answers. With three
            // candidates and the default 5 s timeout, a full miss can block for about 15 s. No
            // candidates at all yields an InvalidServer.
            foreach (var server in Servers)
            {
                validServer = CheckServer(server);
                if (validServer != null)
                    break;
            }

            return validServer ?? new InvalidServer();
        }

        private IServer CheckServer(IServer server)
        {
            var url = GetUrl(server);
            // .Result blocks the caller until the probe finishes.
            var serverVerified = VerifyUrl(url).Result;

            return serverVerified ? server : null;
        }

        public async Task<bool> VerifyUrl(string url)
        {
            try
            {
                // Uses a new client for each probe, with Timeout set to RequestWaitTime. Any
                // status other than 200 OK counts as down.
                using (var httpClient = new HttpClient {Timeout = RequestWaitTime})
                {
                    var httpResponseMessage = await httpClient.GetAsync(url);

                    return httpResponseMessage.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                // Timeouts, refused connections and malformed URLs all end here and are reported
                // only as false.
                Logger.WriteDebug("An error occurred while trying to communicate with the endpoint {0}.".Fmt(url));
                return false;
            }
            
        }
        

        public string GetUrl(IServer server)
        {
            var url = string.Format("{0}/{1}", server.Uri, ServicePath);
            if (UsePreConfiguredServers)
                return url;
            
            if (!string.IsNullOrEmpty(PluginName))
                url = string.Format("{0}/{1}", url, PluginName);

            if (!string.IsNullOrEmpty(NodeName))
                url = string.Format("{0}/{1}", url, NodeName);

            if (!string.IsNullOrEmpty(QueryString))
                url = string.Format("{0}/{1}", url, QueryString);

            return url;
        }

        /// <summary>
        /// Only stores the values; the next scan or timer tick uses them.
        /// </summary>
        public void UpdateData(string nodeName, string pluginName, string queryString, bool hidden)
        {
            NodeName = nodeName;
            PluginName = pluginName;
            QueryString = queryString;
            Hidden = hidden;
        }

        public void Dispose()
        {
            // A second call does nothing because the timer reference is cleared. A later change to
            // LastServer would create a new timer.
            if (ServerVerificationTimer == null)
                return;

            ServerVerificationTimer.Dispose();
            ServerVerificationTimer = null;
        }

        #endregion

        #region utils

        private string GetUrlFromServer(IServer server)
        {
            // No URL is built for an InvalidServer.
            if (server is InvalidServer)
                return null;

            return GetUrl(server);
        }

        #endregion
    }
}
