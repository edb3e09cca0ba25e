using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Alridex.Utils
{
    /// <summary>
    /// Single-client TCP server bound to loopback only; it reads frames whose header holds a seven
    /// character token and an eight digit hex total length.
    /// </summary>
    public class Listener
    {
        private TcpListener _Server;
        private TcpClient _Client;
        private Boolean connected = false;

        public Listener()
        {
        }

        // Start listening for the ALRIDEX Client on the local address
        public void Start(int port)
        {
            _Server = new TcpListener(IPAddress.Parse("127.0.0.1"), port);
            _Server.Start();
        }

        // Disconnect the client and stop the server
        public void Stop()
        {
            if (isClientConnected())
            {
                _Client.Client.Disconnect(false);
            }
            _Client = null;
            _Server.Stop();
            _Server = null;
        }

        // Waits for a client to attempt to connect to server
        // If the timeout elapses without a connection the method
        // will return false
        public bool AcceptConnection(int timeoutMilliseconds)
        {
            // Connection state is reset at once, so a failed accept also stops reads on the
            // previous client.
            connected = false;
            if (isReady())
            {
                if (_Client != null)
                {
                    // Only one client is kept; a new accept drops the current one.
                    _Client.Client.Disconnect(false);
                    _Client = null;
                }

                Int64 endTicks;
                // One tick is 100 ns, so 10000 ticks make a millisecond. Because of the 500 ms
                // polling step the wait can run up to half a second past the timeout.
                endTicks = DateTime.Now.Ticks + (timeoutMilliseconds * 10000L);
                while (true)
                {
                    // check for a pending connection every 500 milliseconds
                    const int PING_DELAY_MILLISECONDS = 500;
                    if (_Server.Pending())
                    {
                        _Client = _Server.AcceptTcpClient();
                        connected = true;
                        return true;
                    }
                    if (DateTime.Now.Ticks > endTicks)
                    {
                        break;
                    }
                    Thread.Sleep(PING_DELAY_MILLISECONDS);
                }
            }
            return false;
        }

        // Returns true if the server is instantiated and ready to accept connections
        public bool isReady()
        {
            return _Server != null && _Server.Server.IsBound;
        }

        // checks to see if the client has written data to the server
        public bool isDataAvailable()
        {
            return _Client != null && _Client.Available > 0;
        }

        // checks to see if the server socket is still connected
        public bool isServerConnected()
        {
            return isReady() && _Server.Server.Connected;
        }

        // checks to see if the client socket is still connected
        public bool isClientConnected()
        {
            return _Client != null && _Client.Client.Connected;
        }

        public bool isConnected()
        {
            return connected;
        }

        // if both client and server are instantiated they are
        // disconnected and the client is set to null
        public void Disconnect()
        {
            if (_Client != null)
            {
                _Client.Client.Disconnect(false);
                // Set Client to null to force connect
                _Client = null;
            }
            if (isServerConnected())
            {
                _Server.Server.Shutdown(SocketShutdown.Both);
                _Server.Server.Disconnect(false);
            }
        }

        // Reads the size of packet
        private int GetMessageSize(string header)
        {
            // Characters 7 to 14 of the header are the hex length of the whole frame, header
            // included.
            return Convert.ToInt32(header.Substring(7, 8), 16);
        }

        // Reads Num Bytes from the client
        private bool ReadBytesIntoStringBuilder(byte[] buffer, StringBuilder ret, int size, ref int remainingTimeout)
        {
            var bytesToRead = size;

            var dataStream = _Client.GetStream();
            using (var respBufferStream = new MemoryStream(Math.Min(size, buffer.Length)))
            {
                while (connected && bytesToRead > 0)
                {
                    if (remainingTimeout <= 0)
                    {
                        respBufferStream.Dispose();
                        return false;
                    }
                    var stopwatch = new System.Diagnostics.Stopwatch();
                    stopwatch.Start();
                    var read = 0;
                    // Each read gets only the time still left, so one timeout budget spans the
                    // header and the body across partial reads.
                    _Client.ReceiveTimeout = remainingTimeout;
                    var writeLength = Math.Min(bytesToRead, buffer.Length);
                    try
                    {
                        read = dataStream.Read(buffer, 0, writeLength);
                    }
                    catch (IOException)
                    {
                        // A receive timeout or a dropped connection throws here; both end the read as
                        // 0 bytes do.
                    }
                    if (read > 0)
                    {
                        stopwatch.Stop();
                        remainingTimeout -= (int)stopwatch.ElapsedMilliseconds;
                        respBufferStream.Write(buffer, 0, read);
                        bytesToRead -= read;
                    }
                    else
                    {
                        respBufferStream.Dispose();
                        return false;
                    }
                }
                // Bytes are decoded only after the full count arrives, so a multi-byte UTF-8
                // character split across reads still decodes correctly.
                ret.Append(Encoding.UTF8.GetString(respBufferStream.GetBuffer(), 0, (int)respBufferStream.Length));
                respBufferStream.Dispose();
                return true;
            }
        }

        // Retrieve input data from client
        public string GetData(int timeoutMilliseconds)
        {
            // init buffer
            const int READ_BUFFER_LEN = 4096;

            var ret = new StringBuilder();
            var readBuffer = new byte[READ_BUFFER_LEN];

            var msgSize = 0;
            if (ReadBytesIntoStringBuilder(readBuffer, ret, 15, ref timeoutMilliseconds))
            {
                // read header to get frame size
                msgSize = GetMessageSize(ret.ToString());
                // A length under fifteen cannot even cover the header, so reading stops.
                if (msgSize < 15) // if invalid size wipe buffer (stops all read)
                {
                    connected = false;
                    return null;
                }
            }
            else
            {
                // if error found signal to stop all read
                connected = false;
                return null;
            }


            // The body length excludes the fifteen header bytes already read. The header stays in
            // the returned string because ProcessCommand locates the token from it.
            if (!ReadBytesIntoStringBuilder(readBuffer, ret, msgSize - 15, ref timeoutMilliseconds))
            {
                connected = false;
                return null;
            }

            // return everything from tcp testStream
            return ret.ToString();
        }

        public bool Send(string response, int timeoutMilliseconds)
        {
            // A null response throws here, and an empty one is never sent.
            if (isClientConnected() && response.Length > 0)
            {
                var sPacket = Encoding.UTF8.GetBytes(response);
                _Client.SendTimeout = timeoutMilliseconds;
                var sentBytes =_Client.Client.Send(sPacket);
                // Success only when the socket took the whole packet in one call.
                return sentBytes == sPacket.Length;
            }
            return false;
        }
    }
}
