/*
 * Wraps another messaging controller and forwards every call to it, with two additions. First, the
 * short-command overloads reject negative values before casting to ushort. Second, message
 * handlers are registered through a disposable wrapper kept per command and resource name.
 * Replacing or removing a handler disposes the wrapper stored for that key, under a lock on the
 * dictionary. The inner controller is told of the change after the lock is released.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.Microkernel;

namespace ZaldeVio.Framework.Np6Messaging
{
    [Serializable]
    public class PluginMessagingController : INp6MessagingController
    {
        private readonly INp6MessagingController _controller;
        /// <summary>
        /// Tuple equality compares by value, so one command and resource name (strings compared
        /// case-sensitively) always map to one entry. That entry holds the wrapper last handed to
        /// the inner controller.
        /// </summary>
        private readonly IDictionary<Tuple<ushort, string>, IDisposable> _handlers = new Dictionary<Tuple<ushort, string>, IDisposable>();

        public PluginMessagingController(INp6MessagingController controller)
        {
            _controller = controller;
        }

        public void Initialize(string multiHomebase = null, string multicastIp = null, int multicastPort = 7777, int multicastTtl = 1, int nIsServer = 1, int nServerPort = 0)
        {
            _controller.Initialize(multiHomebase, multicastIp, multicastPort, multicastTtl, nIsServer, nServerPort);
        }

        public void Close()
        {
            _controller.Close();
        }

        public NpMessage SendReceive(ushort command, string sender, string receiver, byte[] param, byte[] message)
        {
            return _controller.SendReceive(command, sender, receiver, param, message);
        }

        public NpMessage SendReceive(short command, string sender, string receiver, byte[] param, byte[] message)
        {
            // Non-negative short values always fit in ushort, so the cast keeps the number
            // unchanged. For example, -1 throws and 300 is forwarded as 300.
            if (command < 0)
                throw new ArgumentOutOfRangeException("command");

            return SendReceive((ushort) command, sender, receiver, param, message);
        }

        public NpMessage SendReceive(ushort command, string sender, string receiver, byte[] param, byte[] message, TimeSpan timeout)
        {
            return _controller.SendReceive(command, sender, receiver, param, message, timeout);
        }

        public NpMessage SendReceive(short command, string sender, string receiver, byte[] param, byte[] message, TimeSpan timeout)
        {
            // Uses the same range check as the overload without a timeout.
            if (command < 0)
                throw new ArgumentOutOfRangeException("command");

            return SendReceive((ushort) command, sender, receiver, param, message, timeout);
        }

        public void AddResource(string resourceName)
        {
            _controller.AddResource(resourceName);
        }

        public void AddMsgHandler(ushort command, string resourceName, MsgCallbackEx handler)
        {
            var handlerId = Tuple.Create(command, resourceName);

            // The caller's handler is wrapped, and the inner controller receives the wrapper's
            // Handle method instead of the handler itself.
            var wrapper = DelegateWrapper.WrapFunc<NpMessage, string, NpMessage>(handler.Invoke);
            lock (_handlers)
            {
                IDisposable oldDelegate;
                // TryGetValue leaves oldDelegate null for a new key, so only a real replacement
                // disposes anything. The new wrapper is stored before the old one is disposed.
                _handlers.TryGetValue(handlerId, out oldDelegate);
                _handlers[handlerId] = wrapper;
                if (oldDelegate != null)
                    oldDelegate.Dispose();
            }
            // Handle is passed to the inner controller only here, after the dictionary already
            // holds its wrapper.
            _controller.AddMsgHandler(command, resourceName, new MsgCallbackEx(wrapper.Handle));
        }

        public void AddMsgHandler(short command, string resourceName, MsgCallbackEx handler)
        {
            if (command < 0)
                throw new ArgumentOutOfRangeException("command");

            AddMsgHandler((ushort) command, resourceName, handler);
        }

        public void RemoveResource(string resourceName, bool annouce = true)
        {
            _controller.RemoveResource(resourceName, annouce);
        }

        public void RemoveMsgHandler(ushort command, string resourceName)
        {
            var handlerId = Tuple.Create(command, resourceName);

            lock (_handlers)
            {
                IDisposable handler;
                // An unknown key is skipped here, but the removal is still forwarded to the inner
                // controller below.
                if (_handlers.TryGetValue(handlerId, out handler))
                {
                    handler.Dispose();
                    _handlers.Remove(handlerId);
                }
            }

            _controller.RemoveMsgHandler(command, resourceName);
        }

        public void RemoveMsgHandler(short command, string resourceName)
        {
            if (command < 0)
                throw new ArgumentOutOfRangeException("command");

            RemoveMsgHandler((ushort) command, resourceName);
        }

        public string[] QueryResourceByType(string resourceType, uint timeout = 3000)
        {
            return _controller.QueryResourceByType(resourceType, timeout);
        }

        public void Dispose()
        {
            _controller.Dispose();
        }
    }
}
