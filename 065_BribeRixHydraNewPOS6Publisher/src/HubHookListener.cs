/*
 * Accepts TCP connections on one address and port, reads one framed ASCII message from each,
 * answers with an acknowledge or not-acknowledge frame, and queues accepted messages for a
 * consumer. Start runs Main on its own thread, which polls for pending connections and hands each
 * stream to ReceiveMessage, then SendResponse, then EnqueueMessage. A frame is an 18-byte header
 * (signature, version byte, checksum byte, 8 hex digits of payload length) followed by the
 * payload. Stop only sets a flag, so callers use Join or IsAlive to learn when Main has actually
 * returned.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    /// <summary>
    /// Class for listening for incoming messages from the HubHook clients
    /// </summary>
    public class HubHookListener
    {
        /// <summary>
        /// Header layout: bytes 0-7 signature, byte 8 version, byte 9 checksum, bytes 10-17 the
        /// payload length as 8 ASCII hex digits.
        /// </summary>
        private const int HeaderSize = 18;

        private const int SignatureOffset   = 0;
        private const int VersionOffset     = 8;
        private const int CheckSumOffset    = 9;
        private const int SizeOffset        = 10;

        /// <summary>
        /// Also the index of the last byte of ResponseBytes, where the response payload byte goes.
        /// </summary>
        private const int PayloadOffset = 18;

        /// <summary>
        /// Milliseconds a single Read may block before throwing, which ReceiveMessage turns into a
        /// null result and so a not-acknowledge.
        /// </summary>
        private const int ReadTimeout = 30000;

        /// <summary>
        /// ASCII ACK and NAK control codes, written into the response frame.
        /// </summary>
        private const byte Acknowledged = 6;
        private const byte NotAcknowledged = 21;

        private const string Signature = "__NEWPOS";

        string               mName;
        IPAddress            mIPAddress;
        int                  mPort;
        NewPOS6MessageQueue  mMessageQueue;
        Thread               mThread;
        bool                 mStopping;
        /// <summary>
        /// Shared by the header read and every payload chunk; only the listener thread touches it,
        /// one connection at a time.
        /// </summary>
        byte[]               mBuffer           = new byte[256];
        /// <summary>
        /// Cleared and refilled for each message, so the returned string is the only copy that
        /// outlives the next call.
        /// </summary>
        StringBuilder        mPayloadString    = new StringBuilder();
        CultureInfo          cultureInfo       = new CultureInfo("en-US");
        /// <summary>
        /// Template response: signature, version at 8, checksum at 9, size "00000001" at 10-17 and
        /// one payload byte at 18; SendResponse overwrites bytes 8, 9 and 18 before every write.
        /// </summary>
        byte[]               ResponseBytes     = Encoding.ASCII.GetBytes("__NEWPOS1 00000001 ");
        /// <summary>
        /// Echoed in responses; it is updated only after a header passes the signature check, so a
        /// rejected frame is answered with the previous sender's version, or 2 before any message.
        /// </summary>
        byte                 LastVersionReceived = 2;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of thread</param>
        /// <param name="ipAddress">The IP address to listen to</param>
        /// <param name="port">The port to listen to</param>
        /// <param name="messageQueue">The <see cref="NewPOS6MessageQueue"/> to place messages in</param>
        public HubHookListener(string name, IPAddress ipAddress, int port, NewPOS6MessageQueue messageQueue)
        {
            mName         = name;
            mIPAddress    = ipAddress;
            mPort         = port;
            mMessageQueue = messageQueue;
        }

        /// <summary>
        /// The main loop of the Listner. This method is run as a separate thread.
        /// </summary>
        void Main()
        {
            LoggerUtil.LogMessage(1500,
                                  string.Format("HubHook     Listener on port {0} started",
                                                mPort));

            try
            {
                // With no queue there is nowhere to deliver messages, so the thread logs start and
                // stop and exits at once.
                if (mMessageQueue != null)
                {
                    // Any exception inside rebuilds the TcpListener from scratch, so the port
                    // stays served until Stop is called.
                    while (!mStopping)
                    { // Keep restarting the entire listener in case of exceptions
                        TcpListener tcpListener = new TcpListener(mIPAddress, mPort);
                        try
                        {
                        tcpListener.Start();

                        while (!mStopping)
                        { // Accept incoming connetions
                            // Polling Pending instead of blocking in AcceptTcpClient lets the loop
                            // see mStopping within about 100 ms.
                            if (tcpListener.Pending())
                            {
                                LoggerUtil.LogMessage(0,
                                                      string.Format("Incoming connection",
                                                                    ToString()));

                                // Connections are served one at a time on this thread; a slow
                                // client delays all others for up to ReadTimeout per read.
                                TcpClient client = tcpListener.AcceptTcpClient();

                                NetworkStream stream = client.GetStream();
                                stream.ReadTimeout = ReadTimeout;

                                // Source and destination endpoints travel with the message so the
                                // consumer knows where it came from.
                                IPAddress srcIPAddress = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
                                int       srcPort      = ((IPEndPoint)client.Client.RemoteEndPoint).Port;
                                IPAddress dstIPAddress = ((IPEndPoint)tcpListener.LocalEndpoint).Address;
                                int       dstPort      = ((IPEndPoint)tcpListener.LocalEndpoint).Port;

                                LoggerUtil.LogMessage(0,
                                                      string.Format("Receiving from {0}:{1}",
                                                                    srcIPAddress.ToString(),
                                                                    srcPort));

                                string message = ReceiveMessage(stream);
                                if (message != null)
                                {
                                    NewPOS6Message newPOS6Message = new NewPOS6Message(srcIPAddress,
                                                                                        srcPort,
                                                                                        dstIPAddress,
                                                                                        dstPort,
                                                                                        message,
                                                                                        NewPOS6MessageType.HubHook);
                                    // The client is acknowledged before the message is queued, and
                                    // queuing still happens if the write fails, since SendResponse
                                    // swallows its errors.
                                    SendResponse(stream, true);
                                    EnqueueMessage(newPOS6Message);
                                }
                                else
                                {
                                    // Any header, signature, size, timeout or early-close failure
                                    // lands here as a null message.
                                    SendResponse(stream, false);
                                }

                                stream.Close();
                                client.Close();
                            }
                            Thread.Sleep(100);
                        }

                        tcpListener.Stop();
                        }
                        catch (Exception ex)
                        {
                            LoggerUtil.LogMessage(5500,
                                                  string.Format("An exception occurred in the main listener loop",
                                                                ToString()),
                                                  ex);
                            // Stopping here frees the port before the outer loop binds a new
                            // listener to it.
                            tcpListener.Stop();
                            Thread.Sleep(100);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5500,
                                      string.Format("An exception occurred in the main listener loop",
                                                    ToString()),
                                      ex);
            }

            LoggerUtil.LogMessage(1501,
                                  string.Format("Listener on port {0} stopped",
                                                mPort));
        }

        /// <summary>
        /// Enqueue is done under a lock on the queue object, so consumers that lock the same object
        /// see a consistent queue; Signal is released outside the lock, once per message.
        /// </summary>
        private void EnqueueMessage(NewPOS6Message newPOS6Message)
        {
            lock (mMessageQueue)
            {
                mMessageQueue.Enqueue(newPOS6Message);
            }
            mMessageQueue.Signal.Release();
        }

        private string ReceiveMessage(NetworkStream networkStream)
        {
            try
            {
                // Receive the header first
                int bytesRead = 0;
                int chunk;
                // Loops because Read may return fewer bytes than asked, e.g. 10 then 8; a return
                // of 0 means the peer closed and ends the loop short.
                while (bytesRead < HeaderSize &&
                       (chunk = networkStream.Read(mBuffer, bytesRead, HeaderSize - bytesRead)) > 0)
                {
                    bytesRead += chunk;
                }

                if (bytesRead != HeaderSize)
                {
                    LoggerUtil.LogMessage(5501,
                                          "Could not read header");
                    return null;
                }

                // Check for correct signature
                string signature = Encoding.ASCII.GetString(mBuffer, 0, Signature.Length);

                // Bytes 0-7 must read exactly "__NEWPOS" in ASCII, compared case-sensitively.
                if (signature != Signature)
                {
                    LoggerUtil.LogMessage(5502,
                                          "Signature does not match");
                    return null;
                }
                LastVersionReceived = mBuffer[VersionOffset];
                // Parse the size
                uint size = 0;

                // The 8 size characters are hex without a prefix, e.g. "0000001A" gives 26;
                // anything TryParse rejects ends the message.
                if (!uint.TryParse(Encoding.ASCII.GetString(mBuffer, SizeOffset, 8),
                                   NumberStyles.HexNumber,
                                   cultureInfo,
                                   out size))
                {
                    LoggerUtil.LogMessage(5503,
                                          "Could not parse size");
                    return null;
                }

                // Read the payload
                mPayloadString.Length = 0;

                // Length is counted in characters, one per byte under ASCII; a size of 0 skips the
                // loop and returns an empty, non-null string that is acknowledged.
                while (mPayloadString.Length < size)
                {
                    // Each read asks for a full buffer rather than the bytes still missing, so the
                    // result can be longer than size.
                    bytesRead = networkStream.Read(mBuffer, 0, mBuffer.Length);
                    if (bytesRead <= 0)
                    {
                        return null;
                    }

                    // ASCII decoding turns any byte above 127 into '?'.
                    mPayloadString.Append(Encoding.ASCII.GetString(mBuffer, 0, bytesRead));
                }

                return mPayloadString.ToString();
            }
            catch (Exception ex)
            {
                // A read timeout or socket error is logged and treated like a malformed message.
                LoggerUtil.LogMessage(5504,
                                      string.Format("{0}: An exception occurred while reading from socket",
                                                    ToString()),
                                      ex);
                return null;
            }
        }

        private void SendResponse(NetworkStream networkStream, bool acknowledged)
        {
            try
            {
                // The response carries the version byte from the last accepted header.
                ResponseBytes[VersionOffset] = LastVersionReceived;  // Version
                // The checksum position and the single payload byte both carry ACK (6) or NAK
                // (21).
                ResponseBytes[CheckSumOffset] = acknowledged ? Acknowledged : NotAcknowledged;
                ResponseBytes[PayloadOffset] = acknowledged ? Acknowledged : NotAcknowledged;
                networkStream.Write(ResponseBytes, 0, ResponseBytes.Length);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5505,
                                      string.Format("{0}: An exception occurred while writing to socket",
                                                    ToString()),
                                      ex);
            }
        }

        /// <summary>
        /// Start the listener. Creates a new thread which runs the <see cref="Main"/> method
        /// </summary>
        public void Start()
        {
            // Main runs on this new thread; calling Start twice would start a second thread
            // binding the same port.
            mThread = new Thread(new ThreadStart(Main));
            mThread.Name = string.Format(mName);
            mThread.Start();
        }

        /// <summary>
        /// Signals the listener to terminate
        /// </summary>
        public void Stop()
        {
            // Main sees the flag on its next poll, within about 100 ms when idle, or after the
            // current connection finishes.
            mStopping = true;
        }

        /// <summary>
        /// Joins the thread
        /// </summary>
        public void Join()
        {
            // Blocks until Main returns; it does nothing if Start was never called.
            if (mThread != null)
            {
                mThread.Join();
            }
        }

        /// <summary>
        /// Abort the thread
        /// </summary>
        public void Abort()
        {
            // Unlike Join, this assumes Start has already set mThread.
            mThread.Abort();
        }

        /// <summary>
        /// Checks if the underlying thread is alive
        /// </summary>
        /// <returns>True if the ThreadState is not Stopped</returns>
        public bool IsAlive()
        {
            // A started listener counts as alive until Main returns, including while it sleeps
            // between polls.
            return ((mThread != null) && (mThread.ThreadState != ThreadState.Stopped));
        }

        public override string ToString()
        {
            // Only the address and port appear; the name argument is not referenced by the format
            // string.
            return string.Format("NewPOS6 listener on {1}:{2}",
                                 mName,
                                 mIPAddress.ToString(),
                                 mPort);
        }
    }
}
