/*
 * Wraps the native messaging library behind a managed controller. Initialize opens a native
 * context that every later call passes, and CloseConnection, Dispose or the finalizer release it.
 * Outgoing traffic goes through SendReceive (request and reply) or Spam (broadcast with no reply).
 * Incoming traffic is routed by one native callback per command, HandleMessage, which picks the
 * managed handler by command and destination resource. Two dictionaries track this routing and are
 * changed together under one lock. Every native status code passes through CheckErr, which turns a
 * non-zero code into a MessagingException.
 */
namespace ZaldeVio.Framework.Np6Messaging
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading.Tasks;
    using Extensions;
    using Logging;
    using static NativeResources;
    using Tracing;

    public class Np6MessagingController : MarshalByRefObject, INp6MessagingController
    {
        private bool _initialized;
        /// <summary>
        /// Native context handle from Initialize. It is IntPtr.Zero before opening and after
        /// CloseConnection, and CloseConnection only calls the native close when it is not zero.
        /// </summary>
        private IntPtr _context;
        private readonly ITrace _trace;
        private readonly ILogger _log = new EmptyLogger();
        /// <summary>
        /// One native callback delegate per command number. Holding it here keeps the delegate
        /// referenced for as long as the native side may call it.
        /// </summary>
        private readonly ConcurrentDictionary<ushort, Msgcallbackex> _messageHandlers = new ConcurrentDictionary<ushort, Msgcallbackex>();
        /// <summary>
        /// Managed handlers keyed by command and resource name, so several resources can share one
        /// command number.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<ushort, string>, MsgCallbackEx> _commandHandlers = new ConcurrentDictionary<Tuple<ushort, string>, MsgCallbackEx>();
        /// <summary>
        /// Serializes add, remove and clear so that the two dictionaries change together and a
        /// native callback is registered or removed at most once per command.
        /// </summary>
        private readonly object _mutex = new object();

        public Np6MessagingController()
        {
            _trace = EmptyTrace.Instance;
        }

        public Np6MessagingController(ILogger log, ITrace trace)
        {
            _log = log;
            _trace = trace;
        }

        internal ConcurrentDictionary<Tuple<ushort, string>, MsgCallbackEx> CommandHandlers
        {
            get { return _commandHandlers; }
        }

        internal ConcurrentDictionary<ushort, Msgcallbackex> MessageHandlers
        {
            get { return _messageHandlers; }
        }

        /// <summary>
        /// Returning null gives this MarshalByRefObject an infinite remoting lease, so lease expiry
        /// never disconnects it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Only the first call opens the native context. Later calls are ignored, even with other
        /// arguments, until Close resets the flag. CheckErr runs before the flag is set, so a
        /// failed open leaves the controller uninitialized and Initialize can be called again.
        /// </summary>
        public void Initialize(string multiHomebase = null, string multicastIp = null, int multicastPort = 7777, int multicastTtl = 1, int nIsServer = 1, int nServerPort = 0)
        {
            if (!_initialized)
            {
                IntPtr pCtx;
                int status = NativeMethods.talderoMsg2_OpenEx(out pCtx, multiHomebase, multicastIp, multicastPort, multicastTtl, nIsServer, nServerPort);
                CheckErr(status);
                _context = pCtx;
                _initialized = true;
            }
        }

        /// <summary>
        /// Clearing the flag after closing lets a later Initialize open a new context.
        /// </summary>
        public void Close()
        {
            CloseConnection(true);
            _initialized = false;
        }

        public NpMessage SendReceive(ushort command, string sender, string receiver, byte[] param, byte[] message)
        {
            return SendReceive(command, sender, receiver, param, message, TimeSpan.FromMilliseconds(3000));
        }

        /// <summary>
        /// A negative command is rejected because the cast would wrap it. For example, -1 would
        /// become 65535.
        /// </summary>
        public NpMessage SendReceive(short command, string sender, string receiver, byte[] param, byte[] message)
        {
            if (command < 0)
            {
                throw new ArgumentOutOfRangeException("command");
            }
            return SendReceive((ushort) command, sender, receiver, param, message);
        }

        /// <summary>
        /// The reply is copied into a managed NpMessage before FreeMessage releases the native
        /// buffer. A non-zero status throws before the reply pointer is read.
        /// </summary>
        public NpMessage SendReceive(ushort command, string sender, string receiver, byte[] param, byte[] message, TimeSpan timeout)
        {
            int status = 0;

            IntPtr hMsg = AllocMessage(receiver, command, param, message);

            if (_trace.IsEnabled)
            {
                _trace.Write(SendingNp6MessageTraceTemplate.Fmt(ToTraceMessage(command, sender, receiver, param, message)));
            }

            // Convert.ToUInt32 rounds the millisecond count to the nearest integer and throws
            // OverflowException for a negative timeout or one above uint.MaxValue.
            IntPtr ptr = NativeMethods.talderoMsg2_SendRecv(_context, sender, hMsg, Convert.ToUInt32(timeout.TotalMilliseconds), ref status);
            CheckErr(status);

            var msgret = (MSGDESC) Marshal.PtrToStructure(ptr, typeof (MSGDESC));
            NpMessage msg = GetNpMessageFromMsgDesc(msgret);

            if (_trace.IsEnabled)
            {
                _trace.Write(ReceivedNp6ResponseTraceTemplate.Fmt(ToTraceMessage(msg)));
            }

            FreeMessage(ptr);
            return msg;
        }

        public NpMessage SendReceive(short command, string sender, string receiver, byte[] param, byte[] message, TimeSpan timeout)
        {
            if (command < 0)
            {
                throw new ArgumentOutOfRangeException("command");
            }
            return SendReceive((ushort) command, sender, receiver, param, message, timeout);
        }

        public void AddResource(string resourceName)
        {
            if (_trace.IsEnabled)
            {
                _trace.Write(AddingNp6ResourceTraceTemplate.Fmt(GetTraceMessageResourceNameSnippet(resourceName)));
            }

            CheckErr(NativeMethods.talderoMsg2_AddResource(_context, resourceName));
        }

        /// <summary>
        /// The managed handler is always stored under its command and resource pair first. If the
        /// command already has a native callback, for example from another resource,
        /// MessageHandlers.TryAdd fails and nothing more is registered, because the existing
        /// callback already dispatches to the new entry. A duplicate command and resource pair
        /// leaves the first handler in place.
        /// </summary>
        public void AddMsgHandler(ushort command, string resourceName, MsgCallbackEx handler)
        {
            lock (_mutex)
            {
                var callback = new Msgcallbackex(HandleMessage);
                if (!CommandHandlers.TryAdd(Tuple.Create(command, resourceName), handler))
                    return;
                if (!MessageHandlers.TryAdd(command, callback))
                    return;

                if (_trace.IsEnabled)
                {
                    _trace.Write(AddingNp6MessageHandlerTraceTemplate.Fmt(ToTraceMessage(command, resourceName)));
                }

                // The same delegate instance that was stored in MessageHandlers is handed to the
                // native side.
                CheckErr(NativeMethods.talderoMsg2_AddMsgHandlerEx(_context, command, callback, IntPtr.Zero));
            }
        }

        public void AddMsgHandler(short command, string resourceName, MsgCallbackEx handler)
        {
            if (command < 0)
            {
                throw new ArgumentOutOfRangeException("command");
            }
            AddMsgHandler((ushort) command, resourceName, handler);
        }

        public void RemoveResource(string resourceName, bool announce = true)
        {
            if (_trace.IsEnabled)
            {
                _trace.Write(RemovingNp6ResourceTraceTemplate.Fmt(GetTraceMessageResourceNameSnippet(resourceName)));
            }

            // Unlike the other native calls, this status is not passed to CheckErr, so a failure
            // here raises no exception.
            NativeMethods.talderoMsg2_DelResource(_context, resourceName, announce);
        }

        /// <summary>
        /// The native callback is removed only when the last resource using the command goes away.
        /// For example, if resources A and B both handle command 10, removing A keeps the callback
        /// and removing B then unregisters it.
        /// </summary>
        public void RemoveMsgHandler(ushort command, string resourceName)
        {
            lock (_mutex)
            {
                MsgCallbackEx ret;
                if (!CommandHandlers.TryRemove(Tuple.Create(command, resourceName), out ret))
                    return;
                // Do this, because we might have more than one plug-in registering the same command!
                if (CommandHandlers.Keys.Any(r => r.Item1 == command))
                    return;


                Msgcallbackex callback;
                if (!MessageHandlers.TryRemove(command, out callback))
                    return;

                if (_trace.IsEnabled)
                {
                    _trace.Write(RemovingNp6MessageHandlerTraceTemplate.Fmt(ToTraceMessage(command, resourceName)));
                }

                NativeMethods.talderoMsg2_RemMsgHandler(_context, command);
            }
        }

        public void RemoveMsgHandler(short command, string resourceName)
        {
            if (command < 0)
            {
                throw new ArgumentOutOfRangeException("command");
            }
            RemoveMsgHandler((ushort) command, resourceName);
        }

        /// <summary>
        /// Native callback for every registered command. A message with an empty destination is a
        /// broadcast and is fanned out to all handlers of the command. Otherwise the one handler
        /// for the command and destination replies. The return value is the native reply message,
        /// or zero for no reply.
        /// </summary>
        private IntPtr HandleMessage(IntPtr message, string source, IntPtr pParam)
        {
            try
            {
                var msg = (MSGDESC) Marshal.PtrToStructure(message, typeof (MSGDESC));
                NpMessage request = GetNpMessageFromMsgDesc(msg);

                ushort comand = request.UCommand;

                if (string.IsNullOrWhiteSpace(request.Destination))
                {
                    if (_trace.IsEnabled)
                    {
                        _trace.Write(ReceivedNp6SpamMessageTraceTemplate.Fmt(ToTraceMessage(request)));
                    }

                    // Broadcast handlers run on a background task and their return values are
                    // discarded. Returning zero at once means the native side gets no reply.
                    TaskEx.Run(
                        () =>
                        {
                            // ToList fixes the set of handlers before any of them runs, so
                            // handlers added or removed meanwhile do not change this pass.
                            foreach (MsgCallbackEx h in CommandHandlers.Where(r => r.Key.Item1 == comand)
                                                                       .Select(r => r.Value)
                                                                       .ToList())
                            {
                                h(request, source);
                            }
                        });
                    return IntPtr.Zero;
                }


                MsgCallbackEx handler;
                CommandHandlers.TryGetValue(Tuple.Create(comand, request.Destination), out handler);

                if (handler == null)
                {
                    if (_trace.IsEnabled)
                    {
                        _trace.Write(HandlerNotFoundTraceTemplate.Fmt(ToTraceMessage(request)));
                    }

                    return IntPtr.Zero;
                }


                NpMessage response = handler(request, source);
                if (response == null)
                {
                    if (_trace.IsEnabled)
                    {
                        _trace.Write(HandleWithoutResponseTraceTemplate.Fmt(ToTraceMessage(request)));
                    }

                    return IntPtr.Zero;
                }

                // A NUL byte is appended to each non-null reply buffer before it is handed to the
                // native allocator. A null buffer stays null and becomes empty in AllocMessage.
                byte[] param = response.Param == null ? null : response.Param.Concat(Encoding.ASCII.GetBytes("\0")).ToArray();
                byte[] payload = response.Payload == null ? null : response.Payload.Concat(Encoding.ASCII.GetBytes("\0")).ToArray();

                if (_trace.IsEnabled)
                {
                    _trace.Write(HandleWithResponseTraceTemplate.Fmt(ToTraceMessage(request), ToTraceMessage(response)));
                }

                // The reply is addressed back to the source the request came from.
                return AllocMessage(source, response.UCommand, param, payload);
            }
            catch (Exception ex)
            {
                // Every exception ends here, is logged at debug level and becomes a zero return,
                // so it never propagates into the native caller.
                if (_trace.IsEnabled)
                {
                    _trace.Write("Error on NP6 messaging callback (ignored and returning zero)");
                }

                _log.WriteDebug("Error on NP6 messaging callback (ignored and returning zero)", ex);

                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Param and payload are copied through TakeWithoutTerminationByte. Its out flags are
        /// carried onto the NpMessage as the TerminationByteSuppressed properties. A null buffer
        /// stays null and its flag stays false.
        /// </summary>
        private static NpMessage GetNpMessageFromMsgDesc(MSGDESC msg)
        {
            bool paramLastByteSuppressed = false;
            byte[] param = msg.Msg_pParam == null ? null : msg.Msg_pParam.TakeWithoutTerminationByte(msg.Msg_pParam.Length, out paramLastByteSuppressed).ToArray();

            bool payloadLastByteSuppressed = false;
            byte[] payload = msg.Msg_pPayload == null ? null : msg.Msg_pPayload.TakeWithoutTerminationByte(msg.Msg_pPayload.Length, out payloadLastByteSuppressed).ToArray();

            return new NpMessage(msg.Msg_Command, param, payload, msg.Msg_Destination)
            {
                PayloadTerminationByteSuppressed = payloadLastByteSuppressed,
                ParamTerminationByteSuppressed = paramLastByteSuppressed,
            };
        }

        /// <summary>
        /// Null buffers are replaced with empty arrays, so the native allocator always gets an
        /// array with a length, which is zero for missing data.
        /// </summary>
        private IntPtr AllocMessage(string destination, ushort command, byte[] param, byte[] message)
        {
            param = param ?? Encoding.ASCII.GetBytes(string.Empty);
            message = message ?? Encoding.ASCII.GetBytes(string.Empty);

            return NativeMethods.talderoMsg_AllocMessage(destination, command, param.Length, param, message.Length, message);
        }

        /// <summary>
        /// The native free takes the address of a pointer variable. A stack copy of pMsg is made
        /// and its address is passed, so the caller's value is not modified.
        /// </summary>
        private unsafe void FreeMessage(IntPtr pMsg)
        {
            void* ptmp = pMsg.ToPointer();
            var argptr = new IntPtr(&ptmp);
            NativeMethods.talderoMsg_FreeMessage(argptr);
        }

        /// <summary>
        /// Zero means success. Any other value is cast to ErrorCodes, traced, and thrown as a
        /// MessagingException.
        /// </summary>
        private void CheckErr(int status)
        {
            if (status == 0)
                return;

            var code = (ErrorCodes) status;

            if (_trace.IsEnabled)
            {
                _trace.Write(Np6MessagingErrorTraceTemplate.Fmt(ToTraceMessage(code)));
            }

            throw new MessagingException(code);
        }

        /// <summary>
        /// If the native close returns an error, CheckErr throws before _context is zeroed and
        /// before the handler maps are cleared. When the context is already zero, only the maps are
        /// cleared.
        /// </summary>
        public unsafe void CloseConnection(bool announce = true)
        {
            if (_context != IntPtr.Zero)
            {
                void* ptmp = ((IntPtr) _context).ToPointer();
                var argptr = new IntPtr(&ptmp);
                CheckErr(NativeMethods.talderoMsg2_Close(argptr, announce));
                _context = IntPtr.Zero;
            }
            lock (_mutex)
            {
                MessageHandlers.Clear();
                CommandHandlers.Clear();
            }
        }

        /// <summary>
        /// Dispose and the finalizer both close with announce set to true.
        /// </summary>
        public void Dispose()
        {
            CloseConnection(true);
        }

        ~Np6MessagingController()
        {
            try
            {
                CloseConnection(true);
            }
            catch (Exception)
            {
                // An exception must not escape the finalizer thread.
            }
        }

        /// <summary>
        /// spamMessage must not be null, because its Length is read directly for the native call.
        /// </summary>
        public void Spam(ushort command, byte[] spamMessage)
        {
            if (_trace.IsEnabled)
            {
                _trace.Write(SendingNp6SpamMessageTraceTemplate.Fmt(ToTraceMessage(command, spamMessage)));
            }

            CheckErr(NativeMethods.talderoMsg2_Spam(_context, command, spamMessage.Length, spamMessage));
        }

        /// <summary>
        /// Uses a fixed 3000 ms timeout. SResourceEntry copies the fields out of the returned
        /// native structure.
        /// </summary>
        internal virtual SResourceEntry QueryResource(string resourceName)
        {
            IntPtr pResource;
            CheckErr(NativeMethods.talderoMsg2_QueryResource(_context, resourceName, 3000, out pResource));
            return new SResourceEntry(pResource);
        }

        /// <summary>
        /// The native side returns a count and one block of NUL-terminated ANSI strings placed back
        /// to back. The loop advances by each string's length plus one. For example, "ab\0cde\0"
        /// with a count of 2 is read at offsets 0 and 3. The block is freed only after all strings
        /// are copied.
        /// </summary>
        public unsafe string[] QueryResourceByType(string resourceType, uint timeout = 3000)
        {
            IntPtr pResourceArray;
            int pResourceCount;
            NativeMethods.talderoMsg2_QueryResourceByType(_context, resourceType, timeout, out pResourceCount, out pResourceArray);
            int sizeLast = 0;
            var resources = new string[pResourceCount];
            for (int i = 0; i < pResourceCount; i++)
            {
                resources[i] = Marshal.PtrToStringAnsi(pResourceArray + sizeLast);
                if (resources[i] != null)
                {
                    sizeLast += resources[i].Length + 1;
                }
            }
            void* ptmp = pResourceArray.ToPointer();
            var argptr = new IntPtr(&ptmp);
            NativeMethods.talderoMsg_FreeResourcesArray(argptr);
            return resources;
        }

        /// <summary>
        /// Any exception, including ArgumentNullException for a null array, yields an empty string,
        /// so tracing never fails on odd buffers.
        /// </summary>
        private static string ToBase64(byte[] bytes)
        {
            try
            {
                return Convert.ToBase64String(bytes);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Any exception, including one for a null array, yields an empty string, just as ToBase64
        /// does.
        /// </summary>
        private static string ToUtf8(byte[] bytes)
        {
            try
            {
                return Encoding.UTF8.GetString(bytes);
            }
            catch
            {
                return string.Empty;
            }
        }

        #region Trace standard messages

        /// <summary>
        /// Formats for trace output. Each {0} or {1} is filled with a snippet built by the
        /// ToTraceMessage overloads below.
        /// </summary>
        private const string SendingNp6MessageTraceTemplate = ("Sending NP6 Message - {0}");
        private const string ReceivedNp6ResponseTraceTemplate = ("Received NP6 Response - {0}");
        private const string SendingNp6SpamMessageTraceTemplate = ("Sending NP6 Spam Message - {0}");
        private const string ReceivedNp6SpamMessageTraceTemplate = ("Received NP6 Spam Message - {0}");
        private const string AddingNp6ResourceTraceTemplate = ("Adding NP6 Resource - {0}");
        private const string RemovingNp6ResourceTraceTemplate = ("Removing NP6 Resource - {0}");
        private const string AddingNp6MessageHandlerTraceTemplate = ("Adding NP6 Message Handler - {0}");
        private const string RemovingNp6MessageHandlerTraceTemplate = ("Removing NP6 Message Handler - {0}");
        private const string HandlerNotFoundTraceTemplate = ("Received NP6 Message, but no handler was found - {0}");
        private const string HandleWithoutResponseTraceTemplate = ("Successfully handled NP6 Message, but got no response - Message: [{0}]");
        private const string HandleWithResponseTraceTemplate = ("Successfully handled NP6 Message - Message: [{0}], Response: [{1}]");
        private const string Np6MessagingErrorTraceTemplate = ("NP6 Messaging Error - {0}");

        #endregion

        #region Trace extensions

        private static string GetTraceMessageCommandSnippet(ushort command)
        {
            return "Command: [{0}]".Fmt(command);
        }

        private static string GetTraceMessageResourceNameSnippet(string resourceName)
        {
            return "Resource: [{0}]".Fmt(resourceName);
        }

        private static string GetTraceMessageDestinationSnippet(string destination)
        {
            return "Destination: [{0}]".Fmt(destination);
        }

        private static string GetTraceMessagePayloadSnippet(byte[] message)
        {
            return "Message (UTF8): [{0}], Message (Base-64): [{1}]".Fmt(ToUtf8(message), ToBase64(message));
        }

        private static string GetTraceMessageParametersSnippet(byte[] parameters)
        {
            return "Parameters (UTF8): [{0}], Parameters (Base-64): [{1}]".Fmt(ToUtf8(parameters), ToBase64(parameters));
        }

        private static string GetTraceMessageSenderReceiverSnippet(string sender, string receiver)
        {
            return "Sender: [{0}], Receiver: [{1}]".Fmt(sender, receiver);
        }

        private static string ToTraceMessage(ushort command, string sender, string receiver, byte[] param, byte[] message)
        {
            return "{0}, {1}, {2}, {3}".Fmt(GetTraceMessageCommandSnippet(command), GetTraceMessageSenderReceiverSnippet(sender, receiver), GetTraceMessagePayloadSnippet(message), GetTraceMessageParametersSnippet(param));
        }

        private static string ToTraceMessage(ushort command, string destination, byte[] message, byte[] param)
        {
            return "{0}, {1}, {2}, {3}".Fmt(GetTraceMessageCommandSnippet(command), GetTraceMessageDestinationSnippet(destination), GetTraceMessagePayloadSnippet(message), GetTraceMessageParametersSnippet(param));
        }

        /// <summary>
        /// The resource name comes before the command in this overload's output.
        /// </summary>
        private static string ToTraceMessage(ushort command, string resourceName)
        {
            return "{0}, {1}".Fmt(GetTraceMessageResourceNameSnippet(resourceName), GetTraceMessageCommandSnippet(command));
        }

        private static string ToTraceMessage(ushort command, byte[] message)
        {
            return "{0}, {1}".Fmt(GetTraceMessageCommandSnippet(command), GetTraceMessagePayloadSnippet(message));
        }

        private static string ToTraceMessage(ErrorCodes code)
        {
            // The "G" format prints the enum name, or the plain number when the code matches no
            // defined ErrorCodes member.
            return "Error Code: [{0}]".Fmt(code.ToString("G"));
        }

        /// <summary>
        /// Received and reply messages are traced by destination, not by sender and receiver.
        /// </summary>
        private static string ToTraceMessage(NpMessage message)
        {
            return ToTraceMessage(message.UCommand, message.Destination, message.Payload, message.Param);
        }

        #endregion
    }
}
