/*
 * Pairs an accepted TCP connection with the byte buffer its header reads fill; the listener
 * creates one per connection and gets the socket's stream through it on each access.
 */
using System;
using System.Net.Sockets;

namespace ZaldeVio.Plugin.ALRIDEX.AlridexService
{
    public class AlridexClient
    {
        public AlridexClient(TcpClient tcpClient, byte[] buffer)
        {
            if (tcpClient == null)
            {
                throw new ArgumentNullException("tcpClient");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            TcpClient = tcpClient;
            Buffer = buffer;
        }

        public TcpClient TcpClient { get; private set; }
        public byte[] Buffer { get; private set; }
        public NetworkStream NetworkStream => TcpClient.GetStream();
    }
}
