using System.ComponentModel.Composition;
using ZaldeVio.Contracts.ORB;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Filters;
using ZaldeVio.Contracts.ORB.Model;

namespace ZaldeVio.Plugin.ORB.Filters
{
    /// <summary>
    /// Hides LANRAREL orders unless the configuration turns them on; every other order passes.
    /// </summary>
    [Export(typeof(IOrbFilter))]
    public class DeliverEarlyOnOrb : OrbFilterBase
    {
        [Import]
        internal WayOfWorkConfig WayOfWorkConfiguration;

        public override void Start()
        {
        }

        public override bool Filter(Order order)
        {
            // Non-LANRAREL orders always pass; LANRAREL orders pass only when DisplayDeliverEarlyOnOrb is
            // true.
            return !order.IsLanrarelOrder || WayOfWorkConfiguration.DisplayDeliverEarlyOnOrb.Value;
        }
    }
}
