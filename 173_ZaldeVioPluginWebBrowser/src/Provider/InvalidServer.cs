/*
 * An IServer whose Ip, Port and Uri start as empty strings rather than null, while Url stays null
 * and IsLocalhost false.
 */
using System;

namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public class InvalidServer : IServer
    {
        public InvalidServer()
        {
            Ip = String.Empty;
            Port = String.Empty;
            Uri = String.Empty;
        }

        public string Ip { get; set; }
        public string Port { get; set; }
        public string Uri { get; set; }
        public bool IsLocalhost { get; set; }
        public string Url { get; set; }
    }
}
