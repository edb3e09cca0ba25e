/*
 * A multicast message in which another instance announces its name and HTTP address, passed to the
 * service unless it came from a local instance.
 */
using System.Net;

namespace ZaldeVio.Framework.Microkernel.Network
{
    internal class InstanceAnnouncement : MulticastMessage
    {
        public string HttpAddress { get; set; }
        public string InstanceName { get; set; }

        public override void ProcessReceived(IPEndPoint from, MicrokernelService service)
        {
            // Ignore Multicast messages from local instances
            if (IsLoopback())
                return;

            service.HandleMulticastInstanceAnnouncement(from, this.InstanceName, HttpAddress);
        }
    }
}
