using System;

namespace BribeRix.Provisioning.Portable.Core
{
    /// <summary>
    /// The platform a plugin's editor runs on or provisions. Client, Server and UWP are kinds of
    /// Windows, so a plugin of any of them loads when Windows plugins are asked for.
    /// </summary>
    [Flags]
    public enum PlatformType
    {
        NotSet = 0,
        Client = 1,
        Server = 2,
        UWP = 4,
        Windows = Client | Server | UWP,
        Linux = 8,
        All = Windows | Linux
    }
}
