using System;

namespace ZaldeVio.Lib.Common
{
    /// <summary>
    /// The address an HTTP listener of this machine answers on: every host name, the given port,
    /// and a path that begins and ends with '/', e.g. port 8123 and "/zaldevio/messagehub/" give
    /// "http://+:8123/zaldevio/messagehub/".
    /// </summary>
    public class HttpServerUri
    {
        public HttpServerUri(int port, string path)
        {
            if (port <= 0 || port > 65535) throw new ArgumentOutOfRangeException("port");
            if (path == null) throw new ArgumentNullException("path");

            Port = port;
            Path = "/" + path.Trim('/') + "/";
            if (Path == "//") Path = "/";
        }

        public int Port { get; private set; }

        public string Path { get; private set; }

        /// <summary>The HttpListener prefix.</summary>
        public string AbsoluteUrl
        {
            get { return "http://+:" + Port + Path; }
        }

        public override string ToString()
        {
            return AbsoluteUrl;
        }
    }
}
