/*
 * Candidate endpoint built from a URI that already includes the port.
 */
namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public class RemoteInstanceServer : IServer
    {
        public RemoteInstanceServer(string uri)
        {
            Uri = uri;
            Port = new System.Uri(uri).Port.ToString();
        }

        public bool IsLocalhost { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string Uri { get; set; }
        public override string ToString()
        {
            return string.Format("( Uri: {0}, Port: {1} )", Uri, Port);
        }

        public string Url { get; set; }
    }
}
