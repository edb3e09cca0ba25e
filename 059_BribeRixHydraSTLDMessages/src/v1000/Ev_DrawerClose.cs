/*
 * Drawer-close event: totalOpenTime is a long defaulting to 0, unauthorized stays text, and the
 * caller sets every property.
 */
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_DrawerClose : IEv_DrawerClose
    {
        public long totalOpenTime { get; set; }
        public string unauthorized { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set;}
    }
}
