/*
 * Fixed endpoint given by IP and port, whose Uri always uses the http scheme.
 */
using ZaldeVio.Plugin.WebBrowser.Config;

namespace ZaldeVio.Plugin.WebBrowser.Provider
{
    public class Server : IServer
    {
        public Server(){}
        public Server(string serverIp, string serverPort)
        {
            Ip = serverIp;
            Port = serverPort;

        }

        public string Ip { get; set; }

        public string Port { get; set; }

        public string Uri
        {
            get { return string.Format("http://{0}:{1}", Ip, Port); }
        }

        public bool IsLocalhost { get; set; }

        /// <summary>
        /// Copies the current values of a configured server entry into a new Server.
        /// </summary>
        public static IServer GetInstance(ServerConfig config)
        {
            return new Server()
            {
                Ip = config.ServerIp.Value,
                Port = config.ServerPort.Value
            };
        }


        public string Url { get; set; }
    }
}
