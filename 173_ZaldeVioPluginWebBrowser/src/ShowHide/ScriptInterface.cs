/*
 * The page script reaches this object through WebBrowser.ObjectForScripting, and ComVisible lets
 * it call HideWebBrowser. That method first resets the plugin's server data and then hides the
 * form, through the two events wired in the constructor.
 */
using System;
using System.Runtime.InteropServices;
using ZaldeVio.Plugin.WebBrowser.Provider;

namespace ZaldeVio.Plugin.WebBrowser.ShowHide
{
    [ComVisible(true)]
    public class ScriptInterface
    {
        public event EventHandler<ToggleBrowserEventArgs> ToggleBrowser;
        public event EventHandler ResetBrowser;

        public ScriptInterface(IWebBrowserForm form, IWebBrowserPlugin plugin)
        {
            ResetBrowser += plugin.ResetBrowser;
            ToggleBrowser += form.ToggleBrowser;
        }

        public void HideWebBrowser()
        {
            // Neither call runs unless both handlers are attached, so a reset never happens
            // without the matching hide.
            if (ResetBrowser == null || ToggleBrowser == null)
            {
                return;
            }
            ResetBrowser(this, new EventArgs());
            ToggleBrowser(this, new ToggleBrowserEventArgs(false));
        }
    }
}
