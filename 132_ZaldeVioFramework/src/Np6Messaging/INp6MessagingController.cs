/*
 * Disposable messaging controller: initialize it, send a command and get an NpMessage back,
 * announce resources, register handlers per command and resource, and query resources by type.
 */
namespace ZaldeVio.Framework.Np6Messaging
{
    using System;

    public interface INp6MessagingController : IDisposable
    {
        /// <summary>
        /// Arguments left out take these defaults, such as multicast port 7777, and the values are
        /// compiled into each caller.
        /// </summary>
        void Initialize(string multiHomebase = null, string multicastIp = null,
            int multicastPort = 7777, int multicastTtl = 1, int nIsServer =1, int nServerPort = 0);

        void Close();

        NpMessage SendReceive(ushort command, string sender, string receiver, byte[] param, byte[] message);

        /// <summary>
        /// An int literal like 25000 fits both short and ushort, and C# prefers the signed type, so
        /// it binds to this obsolete overload; cast to ushort to reach the other.
        /// </summary>
        [Obsolete("Use ushort overload.")]
        NpMessage SendReceive(short command, string sender, string receiver, byte[] param, byte[] message);

        NpMessage SendReceive(ushort command, string sender, string receiver, byte[] param, byte[] message, TimeSpan timeout);

        [Obsolete("Use ushort overload.")]
        NpMessage SendReceive(short command, string sender, string receiver, byte[] param, byte[] message, TimeSpan timeout);

        void AddResource(string resourceName);

        void AddMsgHandler(ushort command, string resourceName, MsgCallbackEx handler);

        [Obsolete("Use ushort overload.")]
        void AddMsgHandler(short command, string resourceName, MsgCallbackEx handler);

        void RemoveResource(string resourceName, bool annouce = true);

        void RemoveMsgHandler(ushort command, string resourceName);

        [Obsolete("Use ushort overload.")]
        void RemoveMsgHandler(short command, string resourceName);

        string[] QueryResourceByType(string resourceType, uint timeout = 3000U);
    }
}
