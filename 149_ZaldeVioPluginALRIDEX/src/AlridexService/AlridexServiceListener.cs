/*
 * Runs a TCP server that keeps one client at a time: each accepted connection replaces the
 * previous one and starts an asynchronous read loop. Every frame begins with a 15-byte header and
 * ends with an 8-byte footer. The header is a 7-character token followed by 8 hex digits giving
 * the whole frame length. Keep-alive frames are answered with an acknowledgement, message frames
 * go to MessageReceived subscribers on a worker task, and any other token drops the client. Start
 * must be called before Stop.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ALRIDEX.AlridexService
{
    [Export(typeof(IAlridexServiceListener))]
    public class AlridexServiceListener : IAlridexServiceListener
    {
        #region Private fields

        [Import]
        internal ILogger Log;

        [Import]
        internal IPluginContext PluginContext;

        private static readonly UTF8Encoding Encoding = new UTF8Encoding();
        /// <summary>
        /// Each U+0000 char encodes to one UTF-8 byte, so this is 15: the 7-character token plus
        /// the 8 hex length digits.
        /// </summary>
        private static readonly int HeaderSize = Encoding.GetByteCount(new char[15]);
        /// <summary>
        /// 8 bytes, the length of the fixed footer that CommandProcessor appends to every packet.
        /// </summary>
        private static readonly int FooterSize = Encoding.GetByteCount("2XXXXXXX".ToCharArray());
        /// <summary>
        /// 10240 bytes, the largest chunk ReadMessage reads into its scratch buffer in one call.
        /// </summary>
        private static readonly int BufferSize = Encoding.GetByteCount(new char[10240]);

        private TcpListener _listener;
        /// <summary>
        /// Set in Start from the node name and used only as a log prefix.
        /// </summary>
        private string _alridexName;

        #endregion
        #region Public properties
        /// <summary>
        /// The single current connection; replaced on each accept and set to null by Disconnect.
        /// </summary>
        public AlridexClient AlridexClient { get; private set; }
        public bool IsServerAvailable
        {
            get { return _listener != null && _listener.Server != null && _listener.Server.IsBound; }
        }
        /// <summary>
        /// Relies on TcpClient.Connected, which reflects the socket state as of its last operation,
        /// so a peer that vanished silently can still read as connected until an I/O call fails.
        /// </summary>
        public bool IsClientConnected
        {
            get { return AlridexClient != null && AlridexClient.TcpClient != null && AlridexClient.TcpClient.Connected; }
        }
        #endregion
        #region Events
        /// <summary>
        /// Raised with the decoded body of each message frame, on a thread-pool task rather than
        /// the socket callback thread.
        /// </summary>
        public event Action<string> MessageReceived;
        #endregion
        #region Public methods
        public void Start(IPEndPoint endpoint)
        {
            _listener = new TcpListener(endpoint);
            _listener.Start();
            _listener.BeginAcceptTcpClient(AcceptTcpClientCallback, null);
            // Falls back to "ALRIDEX" when the host gives no node name; LogController uses the
            // same rule.
            _alridexName = string.IsNullOrWhiteSpace(PluginContext.NodeName) ? "ALRIDEX" : PluginContext.NodeName;
            Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Started listening for connections on {endpoint}");
        }

        public void Stop()
        {
            // Dropping the client first clears AlridexClient, so a pending read callback sees no
            // connected client and does not re-arm.
            Disconnect();
            _listener.Stop();
            Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Stopped listening");
        }

        public void Write(string message)
        {
            // With no client connected the message is dropped without error. The text is sent as
            // UTF-8 with a fire-and-forget BeginWrite, and WriteCallback completes it.
            if (IsClientConnected)
            {
                var bytes = Encoding.GetBytes(message);
                AlridexClient.NetworkStream.BeginWrite(bytes, 0, bytes.Length, WriteCallback, AlridexClient.TcpClient);
            }
        }
        #endregion
        #region Internal methods
        private void AcceptTcpClientCallback(IAsyncResult ar)
        {
            // Returns without ending the accept once the listener is gone or its socket is no
            // longer bound, which is the state after Stop or Dispose.
            if (_listener == null || !_listener.Server.IsBound)
            {
                return;
            }

            var listener = _listener.EndAcceptTcpClient(ar);
            // A fresh buffer per connection, sized for exactly one header; ReadMessage reads the
            // body into its own buffer.
            var buffer = new byte[HeaderSize];
            // Only one client is kept: any existing connection is closed before the new one takes
            // its place.
            Disconnect();
            AlridexClient = new AlridexClient(listener, buffer);
            // Starts the read loop; ReadCallback re-arms the next header read after each frame.
            AlridexClient.NetworkStream.BeginRead(AlridexClient.Buffer, 0, HeaderSize, ReadCallback, AlridexClient);

            // MUST restart listening immediately.
            _listener.BeginAcceptTcpClient(AcceptTcpClientCallback, null);
            Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Accepted connection");
        }

        private void ReadCallback(IAsyncResult ar)
        {
            // State is the client the read was started for, which may be an older client already
            // replaced by a newer connection.
            if (ar.AsyncState is AlridexClient state)
            {
                var stream = state.NetworkStream;
                try
                {
                    var read = stream.EndRead(ar);
                    // Zero bytes means the peer closed the connection.
                    if (read == 0)
                    {
                        // Disconnect acts on the current AlridexClient, so a callback for a
                        // replaced client must not call it and drop the newer connection.
                        if (state == AlridexClient)
                        {
                            Disconnect();
                        }
                        return;
                    }

                    // BeginRead may return only part of the header, so the rest is read
                    // synchronously until all 15 bytes are in. Example: after 6 bytes the loop
                    // asks for 9 more at offset 6.
                    while (read < HeaderSize)
                    {
                        var more = stream.Read(state.Buffer, read, HeaderSize - read);
                        if (more == 0)
                        {
                            if (state == AlridexClient)
                            {
                                Disconnect();
                            }
                            return;
                        }

                        read += more;
                    }

                    var header = Encoding.GetString(state.Buffer, 0, HeaderSize);
                    // The first 7 characters are the token; ReadMessage parses the remaining 8 as
                    // the frame length.
                    var token = header.Substring(0, 7);
                    string content;
                    switch (token)
                    {
                        case CommandProcessor.KeepAliveToken:
                            // The keep-alive body is read and discarded so the stream stays
                            // aligned on the next header, then an acknowledgement packet is sent.
                            ReadMessage(header, stream);
                            Write(CommandProcessor.GenerateAckCommand());
                            break;
                        case CommandProcessor.MessageToken:
                            content = ReadMessage(header, stream);
                            // Handlers run on a separate task so a slow subscriber does not delay
                            // reading the next frame.
                            Task.Factory.StartNew(() => HandleMessage(content));
                            break;
                        default:
                            Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Unknown message, token: {token}, disconnecting client...");
                            // The unknown frame's body is never consumed, so the client is dropped
                            // and no further read is started.
                            Disconnect();
                            return;
                    }
                }
                catch (Exception e)
                {
                    // Errors such as a malformed length or a closed socket are logged, and the
                    // loop goes on below if the client is still connected.
                    Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Error handling message", e);
                }

                // Re-arming depends on IsClientConnected, so the loop ends after Disconnect or a
                // failed socket.
                if (IsClientConnected)
                {
                    stream.BeginRead(state.Buffer, 0, HeaderSize, ReadCallback, state);
                }
            }
        }

        private string ReadMessage(string header, NetworkStream networkStream)
        {
            var buffer = new byte[BufferSize];
            // The hex value counts the whole frame, so header and footer sizes are subtracted to
            // get the body length. Example: "0000001A" is 26, and 26 - (15 + 8) = 3 body bytes.
            var length = int.Parse(header.Substring(7), NumberStyles.HexNumber) - (HeaderSize + FooterSize);
            var builder = new StringBuilder();
            while (length > 0)
            {
                // Reads at most BufferSize bytes per call and appends each chunk as decoded text;
                // a zero-byte read ends the body early.
                var size = length > BufferSize ? BufferSize : length;
                var read = networkStream.Read(buffer, 0, size);
                if (read == 0)
                {
                    break;
                }

                builder.Append(Encoding.GetString(buffer, 0, read));
                length -= read;
            }

            // Consumes the 8-byte footer so the next header read starts at the following frame;
            // its content is not checked.
            networkStream.Read(buffer, 0, FooterSize);
            return builder.ToString();
        }

        private void WriteCallback(IAsyncResult ar)
        {
            try
            {
                // State is the TcpClient that Write passed, used to end the write on its stream.
                if (ar.AsyncState is TcpClient listener)
                {
                    listener.GetStream().EndWrite(ar);
                }
            }
            catch (Exception e)
            {
                Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Impossible to write a Callback", e);
            }
        }

        private void HandleMessage(string content)
        {
            // A null event means no subscribers, and the message is dropped.
            if (MessageReceived != null)
            {
                MessageReceived(content);
            }
        }

        private void Disconnect()
        {
            // Does nothing when no connected client exists, so repeated calls are no-ops.
            if (IsClientConnected)
            {
                try
                {
                    AlridexClient.TcpClient.Client.Disconnect(false);
                    AlridexClient.TcpClient.Client.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                    Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Error disconnecting client. It is possible the connection was closed by the server.");
                }

                // Cleared even when closing the socket threw, so the next accept and
                // IsClientConnected see no client.
                AlridexClient = null;
                Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Client disconnected");
            }
        }
        #endregion
        #region IDisposable
        public void Dispose()
        {
            // The null check makes a second Dispose a no-op, and clearing _listener makes a late
            // accept callback return early.
            if (_listener != null)
            {
                Log.WriteDebug($"[{_alridexName}] - AlridexServiceListener - Disposing listener");
                Stop();
                _listener = null;
            }
        }
        #endregion
    }
}
