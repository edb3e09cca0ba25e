using System.ComponentModel.Composition;

namespace ZaldeVio.Framework.Microkernel.Network
{
    /// <summary>
    /// A peer instance is online when its microkernel service answers Ping. A uri that belongs to
    /// no known instance is not online.
    /// </summary>
    [Export(typeof(IRemoteInstanceOnlineChecker))]
    public class RemoteInstanceOnlineChecker : IRemoteInstanceOnlineChecker
    {
        [Import]
        internal IMicrokernelService MicrokernelService { get; set; }

        public bool IsOnline(RemoteInstance remoteInstance)
        {
            return remoteInstance != null && remoteInstance.RemoteHttpUri != null && MicrokernelService.PingRemoteInstance(remoteInstance);
        }

        public bool IsOnline(string uri)
        {
            return IsOnline(MicrokernelService.GetInstanceByUri(uri));
        }
    }

    /// <summary>
    /// Answers online for every instance; the failover manager uses it until its checker is
    /// imported.
    /// </summary>
    public class AlwaysOnlineChecker : IRemoteInstanceOnlineChecker
    {
        public static readonly AlwaysOnlineChecker Instance = new AlwaysOnlineChecker();

        public bool IsOnline(RemoteInstance remoteInstance)
        {
            return true;
        }

        public bool IsOnline(string uri)
        {
            return true;
        }
    }
}
