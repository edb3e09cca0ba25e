/*
 * A MEF-exported plugin that configures the server provider from Config, connects the provider's
 * events to the browser form and runs that form on a background STA thread. OnStart needs its
 * order: provider settings and handlers first, then the registry feature keys, then the browser
 * thread. It then blocks until the first document is ready and only after that calls
 * CheckIfServerIsRunning. Show points the provider at another node, plugin and query, and restores
 * the earlier data if no server loads. ResetBrowser returns the provider to the configured
 * defaults with a blank server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Web;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using Microsoft.Win32;
using ZaldeVio.Plugin.WebBrowser.Provider;
using ZaldeVio.Plugin.WebBrowser.Registry;
using ZaldeVio.Contracts.WebBrowser;


namespace ZaldeVio.Plugin.WebBrowser
{
    [Export(typeof (IWebBrowserPlugin))]
    public class WebBrowserPlugin : WebBrowserBase, IWebBrowserPlugin
    {
        /// <summary>
        /// OnStart reads this, so any replacement must happen before the plugin starts.
        /// </summary>
        private Config.Config _config = new Config.Config();
        internal Thread BrowserThread;

        [Import]
        public IWebBrowserForm WebBrowserForm { get; set; }

        [Import]
        public IScheduler Scheduler { get; set; }

        [Import]
        public IPluginMonitor PluginMonitor { get; set; }

        [Import]
        public IRegistry Registry { get; set; }

        [Import]
        public IServerProvider ServerProvider { get; set; }

        [Import]
        public ILogger Logger { get; set; }
        
        /// <summary>
        /// Raised with true by Show after a server loads; OnStart subscribes the form to it.
        /// </summary>
        public event EventHandler<ToggleBrowserEventArgs> ToggleBrowser;

        public Config.Config Config
        {
            get { return _config; }
            set { _config = value; }
        }

        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return WebBrowserLogs.Table; }
        }

        /// <summary>
        /// The WebBrowser ActiveX control needs an STA thread, and the apartment state must be set
        /// before Start. IsBackground lets the process exit while the form's message loop is still
        /// running.
        /// </summary>
        private void ShowBrowser()
        {
            BrowserThread = new Thread(WebBrowserForm.ShowBrowser)
            {
                IsBackground = true,
            };
            BrowserThread.SetApartmentState(ApartmentState.STA);
            BrowserThread.Start();
        }

        /// <summary>
        /// Clearing both references makes a repeated OnStop return early.
        /// </summary>
        private void CloseBrowser()
        {
            if (WebBrowserForm == null)
            {
                return;
            }

            WebBrowserForm.CloseBrowser();
            WebBrowserForm = null;
            BrowserThread = null;
        }

        public override void OnStart()
        {
            ServerProvider.UsePreConfiguredServers = Config.UsePreConfiguredServers.Value;
            ServerProvider.ServerVerificationPeriod = Config.ServerVerificationPeriod.Value;
            ServerProvider.RequestWaitTime = Config.RequestWaitTime.Value;
            ServerProvider.ServicePath = Config.ServicePath.Value;
            ServerProvider.NodeName = Config.NodeName.Value;
            ServerProvider.PluginName = Config.PluginName.Value;
            ServerProvider.Hidden = Config.startHidden.Value;
            // Select is lazy, so new Server instances are built every time ConfiguredServers is
            // enumerated.
            ServerProvider.ConfiguredServers =
                Config.Servers.Select(serverConfig => Server.GetInstance(serverConfig));
            
            // Handlers are attached before the browser thread starts, so no provider event fires
            // without a subscriber.
            ServerProvider.ValidServerFound += WebBrowserForm.ValidServerFound;
            ServerProvider.NoValidServerAvailable += WebBrowserForm.NoValidServerAvailable;

            ToggleBrowser += WebBrowserForm.ToggleBrowser;

            AddKey();
            ShowBrowser();
            // Blocks until the form exists and has loaded or started hidden, so provider results
            // arriving after the check below reach a live form.
            WebBrowserForm.WaitUntilDocumentIsCompleted();
            ServerProvider.CheckIfServerIsRunning();
        }

        public override void OnStop()
        {
            CloseBrowser();
        }

        /// <summary>
        /// Returns quietly if the Internet Explorer Main key is absent. Any registry failure, such
        /// as missing permission, is caught and only written at debug level, so start-up goes on.
        /// </summary>
        private void AddKey()
        {
            try
            {
                // make sure that there's no browsers altering the favorite ie version
                // e.g. the developer has an IDE open and new broswer launches change the value.
                // hence also checking for a value before alteration is done 
                // http://stackoverflow.com/questions/26187477/how-do-i-stop-child-windows-from-altering-my-ie-value/26187548#26187548
                using (var browserEmulationKey =
                    Registry.LocalMachine.OpenSubKey(Constants.MicrosoftInternetExplorerMain))
                {
                    
                    if (browserEmulationKey == null)
                    {
                        return;
                    }

                    // When Main has no value named FeatureControl, CreateSubKey is called before
                    // the subkey is opened below.
                    if (browserEmulationKey.GetValue(Constants.FeatureControlKey) == null)
                    {
                        browserEmulationKey.CreateSubKey(Constants.FeatureControlKey);
                    }

                    using (var featureControlRegKey =
                        browserEmulationKey.OpenSubKey(Constants.FeatureControlKey))
                    {
                        // Values are keyed by this process's executable name; a process named Host
                        // writes under Host.exe.
                        var appName = Process.GetCurrentProcess().ProcessName + ".exe";

                        SetKeyIfNeeded(featureControlRegKey, Constants.FeatureMaxconnectionsperserver,
                            appName, Constants.MaxConnections);

                        SetKeyIfNeeded(featureControlRegKey, Constants.FeatureGpuRendering,
                            appName, Constants.GpuRenderingValue);

                        SetKeyIfNeeded(featureControlRegKey, Constants.FeatureBrowserEmulation,
                            appName, Constants.BrowserEmulationValue);                        
                    }
                }
            }
            catch
            {
                if (Logger != null)
                {
                    Logger.WriteDebug(
                        "An error ocurred while trying to access and manipulate registry for WebBrowser Plugin. Please check the permission level.");
                }
            }
        }

        /// <summary>
        /// Writes only when the value is missing, is not an int, or differs. For example, an
        /// existing 1000 for MaxConnections is left alone, while 500 or a string value is replaced
        /// with DWORD 1000.
        /// </summary>
        private void SetKeyIfNeeded(IRegistryKey featureNode, string featureName, string processName, int featureValue)
        {
            if (featureNode.GetValue(featureName) == null)
            {
                featureNode.CreateSubKey(featureName);
            }

            using (var subKey = featureNode.OpenSubKey(featureName))
            {
                var regValue = subKey.GetValue(processName) as int?;
                if (!regValue.HasValue || regValue.Value != featureValue)
                {
                    subKey.SetValue(processName, featureValue, RegistryValueKind.DWord);
                }
            }
        }

        public override bool Show(string pluginName, string nodeName, string queryString)
        {
            try
            {
                // UrlDecode turns text such as a%3D1%26b%3D2 into a=1&b=2 before it reaches the
                // provider.
                var queryValues = HttpUtility.UrlDecode(queryString);
                // A snapshot of the provider state, so a failed load can put back the previous
                // node, plugin, query and hidden flag.
                var previousState = new {
                    nodeName = ServerProvider.NodeName,
                    pluginName = ServerProvider.PluginName,
                    queryString = ServerProvider.QueryString,
                    hidden = ServerProvider.Hidden,
                };

                // The new target is applied with hidden false, because a successful Show makes the
                // browser visible.
                ServerProvider.UpdateData(nodeName, pluginName, queryValues, false);
                if (!ServerProvider.ForceLoadServerAndReturnStatus())
                {
                    ServerProvider.UpdateData(previousState.nodeName, previousState.pluginName,
                        previousState.queryString, previousState.hidden);
                    return false;
                }

                if (ToggleBrowser != null)
                {
                    ToggleBrowser(this, new ToggleBrowserEventArgs(true));
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is written at debug level and reported as a failed Show.
                Logger.WriteDebug("Problem running the Show Method in WebBrowser Plugin - details: {0}".Fmt(
                    ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Reached from the page through ScriptInterface just before the form hides. Restores the
        /// configured node and plugin, clears the query, marks the provider hidden and switches it
        /// to the blank server.
        /// </summary>
        public void ResetBrowser(object sender, EventArgs e)
        {
            ServerProvider.UpdateData(Config.NodeName.Value, Config.PluginName.Value, String.Empty, true);
            ServerProvider.SetBlankServer();
        }
    }
}
