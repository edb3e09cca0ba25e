/*
 * Holds the local instance's failover state; promotion sets all three properties and stamps the
 * UTC time.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Failover
{
    public class LocalInstanceFailoverStatus
    {
        public bool IsPromoted { get; protected set; }
        public DateTime? LastPromotedAt { get; protected set; }
        public bool IsManuallyPromoted { get; protected set; }

        public void ConfigureStatusAsPromoted(bool manuallyPromoted = false)
        {
            IsPromoted = true;
            LastPromotedAt = DateTime.UtcNow;
            IsManuallyPromoted = manuallyPromoted;
        }

        public void ConfigureStatusAsDemoted()
        {
            // Leaves LastPromotedAt and IsManuallyPromoted holding the last promotion's values.
            IsPromoted = false;
        }
    }
}
