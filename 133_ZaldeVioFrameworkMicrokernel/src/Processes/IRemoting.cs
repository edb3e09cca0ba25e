/*
 * Wraps .NET Remoting: registering a channel or IPC channel and getting a T object by URL.
 */
using System.Runtime.Remoting.Channels;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IRemoting
    {
        void RegisterChannel(IChannel channel);
        void RegisterIpcChannel();
        T GetObject<T>(string url);
    }
}
