using System.ComponentModel.Composition;
using System.Net;
using System.Net.Sockets;

namespace ZaldeVio.Framework.Persistence
{
    /// <summary>
    /// Tries the port with a short-lived HTTP listener on the loopback address the database server is reached on.
    /// </summary>
    [Export(typeof(IHttpPortChecker))]
    public class HttpPortChecker : IHttpPortChecker
    {
        public bool CanListenToPort(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
                return true;
            }
            catch (HttpListenerException)
            {
                return false;
            }
            catch (SocketException)
            {
                return false;
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
