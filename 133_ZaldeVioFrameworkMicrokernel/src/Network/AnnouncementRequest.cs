using System.Net;

namespace ZaldeVio.Framework.Microkernel.Network
{
    /// <summary>
    /// Sent on multicast when an instance starts listening: every other instance that receives it
    /// announces itself, so the new one learns its peers without waiting for the next timer round.
    /// </summary>
    internal class AnnouncementRequest : MulticastMessage
    {
        public override void ProcessReceived(IPEndPoint from, MicrokernelService service)
        {
            // Ignore the request this instance sent itself
            if (IsLoopback())
                return;

            service.Announce();
        }
    }
}
