/*
 * Event data carrying the page URL of the server that was found.
 */
using System;

namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public class ValidServerEventArgs : EventArgs
    {
        public string Url { get; set; }

        public ValidServerEventArgs(string url)
        {
            Url = url;
        }
    }
}
