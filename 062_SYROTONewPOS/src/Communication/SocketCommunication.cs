/*
 * Talks to NewPOS over TCP on two endpoints: workflow actions go to the action listener, and event
 * queries go to the event listener and wait for a reply. Each call opens a new socket, sends one
 * frame and closes it, so no connection is shared between calls. Endpoints come from
 * npActionListener=ip:port and npEventListener=ip:port command-line arguments, falling back to
 * configuration values. Static locks serialize calls across the whole process.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using SYROTO.Common;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Communication
{
    internal sealed class SocketCommunication
    {
        private readonly IPAddress _ipAddressAction;
        private readonly IPAddress _ipAddressEvent;
        private readonly int _actionPort;
        private readonly int _eventPort;

        /// <summary>
        /// The locks are static, so serialization holds across every instance of this class, not
        /// just within one object.
        /// </summary>
        private static readonly object _lckAction = new object();
        private static readonly object _lckEventQuery = new object();
        private static readonly object _lckEventSyncResponse = new object();

        private const string ERROR = "Communication with NewPOS failed. " +
            "Please check that NewPOS is running.";

        private const string COMMAND_LINE_ARG_NP_ACTION_LISTENER = "npActionListener";
        private const string COMMAND_LINE_ARG_NP_EVENT_LISTENER = "npEventListener";

        public SocketCommunication()
        {
            // Retrieve NewPOS IP and Ports from command line or config file.
            var commandLineArgs = System.Environment.GetCommandLineArgs();
            foreach (string arg in commandLineArgs)
            {
                var argParams = arg.Split('=');

                // Only arguments of the form key=ip:port with a recognized key are used; anything
                // else falls through. IPAddress.Parse and int.Parse throw FormatException on a
                // malformed value, which aborts construction.
                switch (argParams[0])
                {
                    case COMMAND_LINE_ARG_NP_ACTION_LISTENER:
                        _ipAddressAction = IPAddress.Parse(argParams[1].Split(':')[0]);
                        _actionPort = int.Parse(argParams[1].Split(':')[1]);
                        break;

                    case COMMAND_LINE_ARG_NP_EVENT_LISTENER:
                        _ipAddressEvent = IPAddress.Parse(argParams[1].Split(':')[0]);
                        _eventPort = int.Parse(argParams[1].Split(':')[1]);
                        break;

                    default:
                        break;
                }
            }

            // Configuration is read only for an endpoint the command line did not set, so
            // command-line values win. The second argument is the default passed to GetConfig.
            string configIpAndPortAction = Global.GetConfig(
                COMMAND_LINE_ARG_NP_ACTION_LISTENER, "127.0.0.1:888");
            string configIpAndPortEvent = Global.GetConfig(
                COMMAND_LINE_ARG_NP_EVENT_LISTENER, "127.0.0.1:999");
            if (_ipAddressAction == null && !string.IsNullOrEmpty(configIpAndPortAction))
            {
                _ipAddressAction = IPAddress.Parse(configIpAndPortAction.Split(':')[0]);
                _actionPort = int.Parse(configIpAndPortAction.Split(':')[1]);
            }
            if (_ipAddressEvent == null && !string.IsNullOrEmpty(configIpAndPortEvent))
            {
                _ipAddressEvent = IPAddress.Parse(configIpAndPortEvent.Split(':')[0]);
                _eventPort = int.Parse(configIpAndPortEvent.Split(':')[1]);
            }

            // Throws if either endpoint is still unset, for example when the configured value is
            // empty.
            if (_ipAddressAction == null || _ipAddressEvent == null)
            {
                throw new Exception("NewPOS connection parameters were not specified at " +
                    "the command line or in the application configuration file.");
            }
        }

        public void SendAction(WorkflowMessage message)
        {
            SendAction(message, false);
        }

        /// <summary>
        /// Creates a new socket for every call. Connect and send happen inside the static action
        /// lock, so concurrent callers send one at a time; logging runs after the lock is released.
        /// </summary>
        public void SendAction(WorkflowMessage message, bool inInitialization)
        {
            var skt = new Socket(AddressFamily.InterNetwork,
                SocketType.Stream, ProtocolType.Tcp);

            lock (_lckAction)
            {
                try
                {
                    skt.Connect(_ipAddressAction, _actionPort);
                    skt.Send(message.GetBytes());
                }
                catch (Exception ex)
                {
                    // Failures during initialization are ignored to let the
                    // application continue running.
                    if (!inInitialization)
                    {
                        throw new Exception(ERROR, ex);
                    }
                }
                finally
                {
                    // Shutdown and Disconnect run only on a connected socket, because a failed
                    // Connect leaves it unconnected. Close runs in every case.
                    if (skt.Connected)
                    {
                        skt.Shutdown(SocketShutdown.Both);
                        skt.Disconnect(false);
                    }
                    skt.Close();
                }
            }

            try
            {
                // This also runs after a swallowed initialization failure, so the log line does
                // not prove the message was delivered.
                LogHelper.Log.DebugFormat("WorkflowMessage sent to NewPOS: {0}", message.ToString());
            }
            catch
            {
                // There's no need to break the main flow if logging fails.
            }
        }

        internal EventResponseMessage QueryEvent(EventQueryMessage eventQueryMessage)
        {
            EventResponseMessage responseMessage;

            // Queries share one lock and sync responses use another, so a query and a sync
            // response can be in flight at the same time on separate sockets.
            lock (_lckEventQuery)
            {
                responseMessage = DoQueryEvent(eventQueryMessage);
                if (responseMessage == null)
                {
                    throw new NullReferenceException("NullEventResponse");
                }
            }

            return responseMessage;
        }

        internal EventResponseMessage SyncEventResponse(EventQueryMessage eventQueryMessage)
        {
            EventResponseMessage responseMessage;

            lock (_lckEventSyncResponse)
            {
                responseMessage = DoQueryEvent(eventQueryMessage);
                if (responseMessage == null)
                {
                    throw new NullReferenceException("NullEventResponse");
                }
            }

            return responseMessage;
        }

        /// <summary>
        /// Reads until Receive returns 0, meaning the peer closed its side; NewPOS must close the
        /// connection after replying or this call blocks. Each read appends the whole 10240-byte
        /// array and then removes the unused tail. After a 300-byte read, RemoveRange(300, 9940)
        /// leaves 300 bytes; a following 100-byte read adds 10240 more, and RemoveRange(400, 10140)
        /// leaves 400. Decoding UTF-8 once at the end keeps characters split across reads intact.
        /// </summary>
        private string ReceiveMessage(Socket socket)
        {
            List<byte> buffer = new List<byte>();
            var byteMessage = new byte[10240];

            // Listen for response.
            int byteCount = 0;
            int completeBytesRead = 0;
            while ((byteCount = socket.Receive(byteMessage, 10240,
                SocketFlags.None)) > 0)
            {
                completeBytesRead += byteCount;
                buffer.AddRange(byteMessage);
                buffer.RemoveRange(completeBytesRead, 10240 - byteCount);
            }

            return Encoding.UTF8.GetString(buffer.ToArray(), 0, buffer.Count);
        }

        /// <summary>
        /// Connects, sends the frame and waits for the full reply. Any failure in those steps is
        /// rethrown with a hint that NewPOS may not be running. An empty reply yields a response
        /// with empty Content rather than an error.
        /// </summary>
        private EventResponseMessage DoQueryEvent(EventQueryMessage eventQueryMessage)
        {
            string messageContent = null;

            var evtSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                // Send message.
                evtSocket.Connect(_ipAddressEvent, _eventPort);

                byte[] messageBytes = eventQueryMessage.GetBytes();
                evtSocket.Send(messageBytes);
                messageContent = ReceiveMessage(evtSocket);

                try
                {
                    LogHelper.Log.DebugFormat("EventQueryMessage sent to NewPOS: {0}",
                        System.Text.Encoding.UTF8.GetString(messageBytes));
                }
                catch
                {
                    // There's no need to break the main flow if logging fails.
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Please check that NewPOS is running.", ex);
            }
            finally
            {
                if (evtSocket.Connected)
                {
                    evtSocket.Shutdown(SocketShutdown.Both);
                    evtSocket.Disconnect(false);
                }
                evtSocket.Close();
            }

            try
            {
                var contentToLog = messageContent;
                // Replies longer than 5120 characters are logged as their first 5120 characters
                // followed by dots; the returned content is not shortened.
                if (!string.IsNullOrEmpty(messageContent) && messageContent.Length > 5120)
                {
                    contentToLog = messageContent.Substring(0, 5120) + ".............................";
                }

                LogHelper.Log.DebugFormat("EventResponseMessage received from NewPOS: {0}",
                    string.IsNullOrEmpty(messageContent) ? "EMPTY!" : contentToLog);
            }
            catch
            {
                // There's no need to break the main flow if logging fails.
            }

            return new EventResponseMessage(messageContent);
        }
    }
}
