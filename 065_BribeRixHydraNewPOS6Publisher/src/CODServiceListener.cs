/*
 * Accepts TCP connections on one address and port, serving one client at a time, and reads a
 * stream of framed messages from each client. Each frame is a 15-byte ASCII header, holding a
 * 7-character signature and an 8-digit hex total length, followed by a UTF-8 body whose last 8
 * bytes are kept out of the text. Each decoded body becomes a NewPOS6Message tagged CODService, is
 * added under lock to the shared NewPOS6MessageQueue, and releases the queue's semaphore. After
 * every read attempt the client gets a fixed 23-byte reply whose first 7 bytes carry either the
 * received signature or a failure marker. Start runs Main on its own thread, Stop sets a flag the
 * loops poll, and Join or Abort act on that thread.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    /// <summary>
    /// Class for listening for incoming messages from the COD service clients
    /// </summary>
    class CODServiceListener
    {
        /// <summary>
        /// Header layout read by ReceiveMessage: bytes 0 to 6 hold the signature and bytes 7 to 14
        /// (SizeOffset plus 8) hold the hex size field, which together fill the 15 bytes.
        /// </summary>
        private const int HeaderSize = 15;

        private const int SignatureOffset = 0;
        private const int CheckSumOffset = 15;
        private const int SizeOffset = 7;

        private const int PayloadOffset = 15;


        /// <summary>
        /// These are the header signatures that are accepted, and both are handled the same way.
        /// ReceiveMessage upper-cases the received 7 characters before comparing, so lowercase hex
        /// digits also match.
        /// </summary>
        private const string Signature = "284F2C0";
        private const string Signature_ALIVE = "509DF0B";
        /// <summary>
        /// SendResponse writes this over the first 7 reply bytes when no message could be read.
        /// </summary>
        private byte[] Signature_Fail = Encoding.ASCII.GetBytes("FFFFFFF");

        string mName;
        IPAddress mIPAddress;
        int mPort;
        NewPOS6MessageQueue mMessageQueue;
        Thread mThread;
        /// <summary>
        /// Stop sets this flag from another thread. It is polled between accepts and between
        /// frames, so a Read that is blocked waiting for data delays the stop until that Read
        /// returns.
        /// </summary>
        bool mStopping;
        /// <summary>
        /// Keeps the per-client loop in Main running. Main clears it through the error count, and
        /// ReceiveMessage or SendResponse clear it when the socket throws.
        /// </summary>
        bool mConnected;
        /// <summary>
        /// Counts consecutive signature mismatches. ReceiveMessage resets it to 0 on any matching
        /// signature, and Main ends the connection once it reaches 4. Header, size and socket
        /// failures leave it unchanged.
        /// </summary>
        int mErrorCounter;

        /// <summary>
        /// Shared receive buffer. The header is read into it first and is then overwritten by
        /// payload chunks of at most 256 bytes, so everything taken from the header must be
        /// extracted before the payload loop starts.
        /// </summary>
        byte[] mBuffer = new byte[256];
        /// <summary>
        /// Reused for every frame; ReceiveMessage empties it before decoding a body.
        /// </summary>
        StringBuilder mPayloadString = new StringBuilder();
        /// <summary>
        /// Fixed culture for the hex size parse, so the parse does not depend on the machine's
        /// locale.
        /// </summary>
        CultureInfo cultureInfo = new CultureInfo("en-US");
        /// <summary>
        /// Reply sent after every read attempt, 23 bytes long. Read with the layout ReceiveMessage
        /// parses, its size field '17' plus trailing spaces is hex 0x17 = 23, which is the array's
        /// own length. Only the first 7 bytes ever change: they receive the raw received signature
        /// or Signature_Fail.
        /// </summary>
        byte[] ResponseBytes = Encoding.ASCII.GetBytes("284F2C017      FFFFFFFF");

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of thread</param>
        /// <param name="ipAddress">The IP address to listen to</param>
        /// <param name="port">The port to listen to</param>
        /// <param name="messageQueue">The <see cref="NewPOS6MessageQueue"/> to place messages in</param>
        public CODServiceListener(string name, IPAddress ipAddress, int port, NewPOS6MessageQueue messageQueue)
        {
            mName = name;
            mIPAddress = ipAddress;
            mPort = port;
            mMessageQueue = messageQueue;
        }

        /// <summary>
        /// The main loop of the Listner. This method is run as a separate thread.
        /// </summary>
        void Main()
        {
            LoggerUtil.LogMessage(1520,
                                  string.Format("COD Service Listener on port {0} started",
                                                mPort));
            try
            {
                // Without a queue no listener is opened, and the thread just logs the stop and
                // ends.
                if (mMessageQueue != null)
                {
                    while (!mStopping)
                    { // Keep restarting the entire listener in case of exceptions
                        
                        TcpListener tcpListener = new TcpListener(mIPAddress, mPort);
                        
                        try
                        {
                            tcpListener.Start();
                            while (!mStopping)
                            { // Accept incoming connetions
                                // Polling Pending every 100 ms lets the loop check mStopping
                                // instead of blocking in AcceptTcpClient. Only one client is
                                // served at a time; later connections wait in the listener backlog
                                // until this client's loop ends.
                                if (tcpListener.Pending())
                                {
                                    LoggerUtil.LogMessage(0,
                                                          string.Format("Incoming connection",
                                                                        ToString()));

                                    TcpClient client = tcpListener.AcceptTcpClient();

                                    NetworkStream stream = client.GetStream();

                                    // The endpoints are captured once per connection and stamped
                                    // on every message read from it.
                                    IPAddress srcIPAddress = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
                                    int srcPort = ((IPEndPoint)client.Client.RemoteEndPoint).Port;
                                    IPAddress dstIPAddress = ((IPEndPoint)tcpListener.LocalEndpoint).Address;
                                    int dstPort = ((IPEndPoint)tcpListener.LocalEndpoint).Port;

                                    LoggerUtil.LogMessage(0,
                                                          string.Format("Receiving from {0}:{1}",
                                                                        srcIPAddress.ToString(),
                                                                        srcPort));

                                    // mConnected is reset for each client but mErrorCounter is
                                    // not; only a matching signature clears it. A client that
                                    // connects after four mismatches therefore gets one read
                                    // before the check at the end of the pass.
                                    mConnected = true;
                                    // message exchange is alternating
                                    while (!mStopping && mConnected && client.Connected)
                                    {
                                        // Each pass reads one frame and then writes exactly one
                                        // reply: the success reply after a non-null message, or
                                        // the failure reply after null.
                                        if (client.Connected && stream.CanRead)
                                        {
                                            string message = ReceiveMessage(stream);
                                            // Null covers a short header, a wrong signature, a bad
                                            // or too small size, a short payload and socket
                                            // exceptions. It earns the failure reply but does not
                                            // by itself close the connection.
                                            if (message != null)
                                            {
                                                LoggerUtil.LogMessage(0, message);

                                                // message header
                                                try
                                                {
                                                    // If this constructor throws, only this message is
                                                    // dropped. The catch logs it, and the client still
                                                    // receives the success reply below.
                                                    NewPOS6Message newPOS6Message = new NewPOS6Message(srcIPAddress,
                                                                                                     srcPort,
                                                                                                     dstIPAddress,
                                                                                                     dstPort,
                                                                                                      message,
                                                                                                      NewPOS6MessageType.CODService);
                                                    LoggerUtil.LogMessage(0, string.Format("Received message, Command:{0} ID:{1}",
                                                                                                        newPOS6Message.Name, newPOS6Message.ID));
                                            
                                                    EnqueueMessage(newPOS6Message);
                                                }
                                                catch (Exception e)
                                                {
                                                    LoggerUtil.LogMessage(5527,
                                                                        string.Format("Message could not be parsed, dropped! "));
                                                }
                                                // The reply follows the enqueue, so the message is
                                                // already in the queue for the dispatcher by the
                                                // time the client is answered.
                                                SendResponse(stream, true);
                                            }
                                            else
                                            {
                                                SendResponse(stream, false);
                                            }
                                        }
                                        // Example: four mismatched signatures in a row take
                                        // mErrorCounter to 4, 4 < 4 is false, and the loop exits.
                                        // A matching signature in between resets the count to 0.
                                        mConnected = mErrorCounter<4;
                                        Thread.Sleep(100);
                                    }

                                    // Closing here ends the connection whichever condition stopped
                                    // the loop; the inner accept loop then goes back to polling
                                    // for the next client.
                                    stream.Close();
                                    client.Close();
                                    LoggerUtil.LogMessage(1521,
                                            string.Format("TCP communication on port {2} stopped. (Source: {0}:{1}) ",
                                                srcIPAddress,
                                                srcPort,
                                                mPort));
                      
                                }
                                Thread.Sleep(100);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception that escapes the accept or message loop discards this
                            // listener. For example, a port that cannot be bound makes Start
                            // throw; the listener is stopped below, and a new one is tried on the
                            // next outer pass after 100 ms.
                            LoggerUtil.LogMessage(5526,
                                                  string.Format("An exception occurred in the listener loop",
                                                                ToString()),
                                                  ex);
                            Thread.Sleep(100);
                        }

                        // Reached both after an exception and when mStopping ends the inner loop;
                        // in the second case the outer loop condition then ends the thread.
                        tcpListener.Stop();
                        LoggerUtil.LogMessage(1522,
                                              string.Format("Listener on port {0} stopped and is going to restart",
                                                            mPort));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5520,
                                      string.Format("An exception occurred in the main listener loop",
                                                    ToString()),
                                      ex);
            }
            LoggerUtil.LogMessage(1521,
                                    string.Format("Listener on port {0} stopped",
                                                mPort));
        }

        /// <summary>
        /// The lock guards the Queue, which the other listener threads and the dispatching thread
        /// share. Releasing the semaphore after the item is added gives exactly one count per
        /// queued message, and the consumer's wait relies on that.
        /// </summary>
        private void EnqueueMessage(NewPOS6Message newPOS6Message)
        {
            lock (mMessageQueue)
            {
                mMessageQueue.Enqueue(newPOS6Message);
            }
            mMessageQueue.Signal.Release();
        }

        /// <summary>
        /// Reads exactly one frame and returns its text without the checksum and without anything
        /// after the last '&gt;', or returns null on any failure. Example: header '284F2C0' +
        /// '00000030' gives size 0x30 = 48. Then 48 - 15 = 33 payload bytes are read: the first 25
        /// are decoded as UTF-8 text and the last 8 are taken as the checksum.
        /// </summary>
        private string ReceiveMessage(NetworkStream networkStream)
        {
            try
            {
                // Receive the header first
                int bytesRead = 0;
                int chunk;
                // Read may return fewer bytes than requested, so this loops until all 15 header
                // bytes arrive. A return of 0 means the peer closed the connection, which leaves
                // bytesRead short.
                while (bytesRead < HeaderSize &&
                       (chunk = networkStream.Read(mBuffer, bytesRead, HeaderSize - bytesRead)) > 0)
                {
                    bytesRead += chunk;
                }

                if (bytesRead != HeaderSize)
                {
                    LoggerUtil.LogMessage(5521,
                                          "Could not read header");
                    return null;
                }

                // Check for correct signature
                string signature = Encoding.ASCII.GetString(mBuffer, 0, Signature.Length).ToUpper();
                if (signature.Equals(Signature) || signature.Equals(Signature_ALIVE))
                {
                    // Copies the raw signature bytes, in the case the client sent them, into the
                    // reply, so the next success reply echoes whichever of the two signatures was
                    // received. This must happen before the payload reads overwrite mBuffer.
                    Buffer.BlockCopy(mBuffer, 0, ResponseBytes, 0, Signature.Length);
                    LoggerUtil.LogMessage(1526, "Signature found: " + signature);
                    LoggerUtil.LogMessage(0, "Header: " + Encoding.ASCII.GetString(mBuffer, 0, HeaderSize));
                    mErrorCounter = 0;
                }
                else
                {
                    LoggerUtil.LogMessage(5522,
                                          "Signature does not match: '" + Encoding.ASCII.GetString(mBuffer, 0, Signature.Length) + "'");
                    mErrorCounter++;
                    return null;
                }

                // Parse the size
                uint size = 0;

                // The 8 characters at SizeOffset are parsed as hex. HexNumber allows surrounding
                // spaces but no '0x' prefix. The value counts the whole frame, header included.
                if (!uint.TryParse(Encoding.ASCII.GetString(mBuffer, SizeOffset, 8),
                                   NumberStyles.HexNumber,
                                   cultureInfo,
                                   out size))
                {
                    LoggerUtil.LogMessage(5523,
                                          "Could not parse size");
                    return null;
                }

                LoggerUtil.LogMessage(0, "Message size: " + size.ToString() + " - " + Encoding.ASCII.GetString(mBuffer, SizeOffset, 8));

                // Read the payload
                mPayloadString.Length = 0;
                // A size below 15 cannot cover its own header. Rejecting it also keeps the
                // unsigned subtraction below from wrapping around.
                if (size < HeaderSize)
                {
                    LoggerUtil.LogMessage(5523,
                                          "Invalid size");
                    return null;
                }
                size -= HeaderSize;
                // A size of exactly 15 means an empty body: this block is skipped, and the empty
                // builder yields an empty string, which Main treats as a message.
                if (size > 0)
                {
                    using (MemoryStream payload = new MemoryStream())
                    {
                        while (payload.Length < size)
                        {
                            // Never requests more than what remains of this frame, so bytes of the
                            // next frame stay in the socket. Example: 600 payload bytes are
                            // requested as 256, 256 and 88.
                            int toRead = (int)Math.Min((long)mBuffer.Length, (long)size - payload.Length);
                            int read = networkStream.Read(mBuffer, 0, toRead);
                            if (read <= 0)
                            {
                                // The peer closed early; the length check below turns the short
                                // payload into null.
                                break;
                            }
                            payload.Write(mBuffer, 0, read);
                        }
                        if (payload.Length < size)
                        {
                            LoggerUtil.LogMessage(5521,
                                                  "Could not read payload");
                            return null;
                        }
                        // GetBuffer returns the stream's underlying array, which can be longer
                        // than the data, so only the first count bytes are used.
                        byte[] payloadBuffer = payload.GetBuffer();
                        int count = (int)payload.Length;
                        // The last 8 bytes are kept out of the text. A payload of 1 to 7 bytes
                        // makes count - 8 negative, the decode throws, and the catch below returns
                        // null and ends the connection.
                        mPayloadString.Append(Encoding.UTF8.GetString(payloadBuffer, 0, count - 8));
                        string checkSum = Encoding.ASCII.GetString(payloadBuffer, count-8, 8).ToUpper();
                    }
                }
                string retVal = mPayloadString.ToString();
                // Cuts off everything after the last '>'. With no '>' at all, LastIndexOf returns
                // -1 and the result is the empty string.
                return retVal.Substring(0, retVal.LastIndexOf(">") + 1);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5524,
                                      string.Format("{0}: An exception occurred while reading from socket",
                                                    ToString()),
                                      ex);
                // Socket and decode exceptions end the client loop in Main, but only after Main
                // has attempted the failure reply.
                mConnected = false;
                return null;
            }
        }

        /// <summary>
        /// Both kinds of reply use the same 23-byte array. A failure only replaces its first 7
        /// bytes with Signature_Fail, and the next matching signature in ReceiveMessage writes over
        /// them again before any later success reply.
        /// </summary>
        private void SendResponse(NetworkStream networkStream, bool acknowledged)
        {
            try
            {
                if (!acknowledged)
                {
                    Buffer.BlockCopy(Signature_Fail, 0, ResponseBytes, 0, Signature.Length);
                }
                networkStream.Write(ResponseBytes, 0, ResponseBytes.Length);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5525,
                                      string.Format("{0}: An exception occurred while writing to socket",
                                                    ToString()),
                                      ex);
                // A write failure ends the client loop in Main at its next check.
                mConnected = false;
            }
        }

        /// <summary>
        /// Start the listener. Creates a new thread which runs the <see cref="Main"/> method
        /// </summary>
        public void Start()
        {
            // Join and IsAlive tolerate Start not having been called yet, but Abort needs the
            // thread created here.
            mThread = new Thread(new ThreadStart(Main));
            mThread.Name = String.Format(mName);
            mThread.Start();
        }

        /// <summary>
        /// Signals the listener to terminate
        /// </summary>
        public void Stop()
        {
            // Only sets the flag; the loops exit at their next check, so follow with Join to wait
            // for the thread to end.
            mStopping = true;
        }

        /// <summary>
        /// Joins the thread
        /// </summary>
        public void Join()
        {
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
            mThread.Abort();
        }

        /// <summary>
        /// Checks if the underlying thread is alive
        /// </summary>
        /// <returns>True if the ThreadState is not Stopped</returns>
        public bool IsAlive()
        {
            // A started thread counts as alive until its Main returns.
            return ((mThread != null) && (mThread.ThreadState != ThreadState.Stopped));
        }

        public override string ToString()
        {
            return string.Format("NewPOS6 listener on {1}:{2}",
                                 mName,
                                 mIPAddress.ToString(),
                                 mPort);
        }
    }
}
