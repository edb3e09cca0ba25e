/*
 * Describes one candidate endpoint by address, port, base URI and page URL.
 */
namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public interface IServer
    {
        string Ip { get; }
        string Port { get; }
        string Uri { get; }
        bool IsLocalhost { get; set; }

        string Url { get; set; }
    }
}
