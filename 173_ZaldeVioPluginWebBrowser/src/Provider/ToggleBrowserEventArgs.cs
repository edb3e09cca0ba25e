/*
 * Event data that tells the browser window whether to show or hide.
 */
using System;

namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public class ToggleBrowserEventArgs : EventArgs
    {
        public bool Show { get; set; }

        public ToggleBrowserEventArgs(bool show)
        {
            Show = show;
        }
    }
}
