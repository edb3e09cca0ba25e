/*
 * Property bag for an event carrying a list of IInfo entries; the list starts null, not empty,
 * until whoever builds the event assigns it.
 */
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_Custom : IEv_Custom
    {
        public List<IInfo> info { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
