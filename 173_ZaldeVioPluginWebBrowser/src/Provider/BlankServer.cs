/*
 * An IServer placeholder whose Url starts as about:blank, so navigating to it shows an empty page,
 * while Ip, Port and Uri start null.
 */
namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public class BlankServer : IServer
    {
        public BlankServer()
        {
            Url = "about:blank";
        }
        public string Url { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string Uri { get; set; }
        public bool IsLocalhost { get; set; }
    }
}
