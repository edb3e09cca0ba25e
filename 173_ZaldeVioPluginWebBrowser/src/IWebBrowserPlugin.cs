/*
 * Services and configuration the browser plugin exposes to its collaborators, plus a handler with
 * EventHandler signature for resetting the browser.
 */
using System;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.WebBrowser.Config;
using ZaldeVio.Plugin.WebBrowser.Registry;

namespace ZaldeVio.Plugin.WebBrowser
{
    public interface IWebBrowserPlugin
    {
        Config.Config Config { get; set; }
        IScheduler Scheduler { get; set; }
        IPluginMonitor PluginMonitor { get; set; }
        IRegistry Registry { get; set; }
        ILogger Logger { get; set; }
        void ResetBrowser(object sender, EventArgs e);
    }
}
