using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace ZaldeVio.Persistence.Tests
{
    /// <summary>
    /// A kernel service the test hands in: named methods answer through the given functions, the others return
    /// their type's default; event handlers are kept so the test can raise them.
    /// </summary>
    internal class Fake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _answers;
        private readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();

        private Fake(Dictionary<string, Func<object[], object>> answers) : base(typeof(T))
        {
            _answers = answers;
        }

        public T Object => (T) GetTransparentProxy();

        public static Fake<T> Of(Dictionary<string, Func<object[], object>> answers = null)
        {
            return new Fake<T>(answers ?? new Dictionary<string, Func<object[], object>>());
        }

        public void Raise(string eventName, params object[] args)
        {
            _events[eventName].DynamicInvoke(args);
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage) message;
            var name = call.MethodName;
            object result = null;
            if (name.StartsWith("add_"))
                _events[name.Substring(4)] = Delegate.Combine(_events.TryGetValue(name.Substring(4), out var d) ? d : null, (Delegate) call.Args[0]);
            else if (name.StartsWith("remove_"))
                _events[name.Substring(7)] = Delegate.Remove(_events.TryGetValue(name.Substring(7), out var d) ? d : null, (Delegate) call.Args[0]);
            else if (_answers.TryGetValue(name, out var answer))
                result = answer(call.Args);
            else if (call.MethodBase is System.Reflection.MethodInfo method && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                result = Activator.CreateInstance(method.ReturnType);
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    internal static class Ports
    {
        public static int Free()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
