/*
 * Abstract IOrbFilter base that leaves Start and the per-Order Filter test to subclasses.
 */
using ZaldeVio.Contracts.ORB.Model;

namespace ZaldeVio.Contracts.ORB.Filters
{
    public abstract class OrbFilterBase : IOrbFilter
    {
        public abstract void Start();
        public abstract bool Filter(Order order);
    }
}
