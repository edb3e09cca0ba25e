/*
 * Checks whether a remote instance, given as an object or as a URI, is online.
 */
namespace ZaldeVio.Framework.Microkernel.Network
{
    public interface IRemoteInstanceOnlineChecker
    {
        bool IsOnline(RemoteInstance remoteInstance);
        bool IsOnline(string uri);
    }
}
