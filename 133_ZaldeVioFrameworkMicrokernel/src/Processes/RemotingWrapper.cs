/*
 * Wraps .NET Remoting calls behind an exported interface, so callers can register channels and
 * obtain proxies. RegisterIpcChannel goes through a LazyLoader and its EnsureExecuted instead of
 * registering directly, creating a channel with a separately named port.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using ZaldeVio.Framework.Microkernel.Utility;


namespace ZaldeVio.Framework.Microkernel.Processes
{
    [Export(typeof(IRemoting))]
    public class RemotingWrapper : IRemoting
    {
        private readonly LazyLoader _lazyRegisterIpcChannel;

        public RemotingWrapper()
        {
            _lazyRegisterIpcChannel = new LazyLoader(InternalRegisterIpcChannel);
        }

        public void RegisterChannel(IChannel channel)
        {
            // The true argument asks the channel to use security.
            ChannelServices.RegisterChannel(channel, true);
        }

        public void RegisterIpcChannel()
        {
            _lazyRegisterIpcChannel.EnsureExecuted();
        }

        public T GetObject<T>(string url)
        {
            // Activator.GetObject builds a proxy without contacting the server, so a bad URL only
            // fails on the first call.
            return (T)Activator.GetObject(typeof(T), url);
        }

        private void InternalRegisterIpcChannel()
        {
            var channel = IpcRemotingUtil.CreateIpcChannelWithUniquePortName();
            RegisterChannel(channel);
        }
    }
}
