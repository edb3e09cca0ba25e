/*
 * Decides whether an order is shown by checking it against three allow lists from the way-of-work
 * configuration: pods, POS values and RemPod values. An order must be flagged for display. It is
 * then shown when no list has entries, or when at least one of its values matches the list for
 * that value.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Filters;
using ZaldeVio.Contracts.ORB.Model;

namespace ZaldeVio.Plugin.ORB.Filters
{
    [Export(typeof(IOrbFilter))]
    public class DefaultFilters : OrbFilterBase
    {
        [Import]
        internal WayOfWorkConfig WayOfWorkConfiguration;

        public override void Start()
        {
        }

        public override bool Filter(Order order)
        {
            // TriggerDisplayOnOrb.Filter writes this flag; when it is false, the order is hidden
            // before any list is checked.
            if (!order.ShouldDisplayOnOrb) return false;

            IList<TypeAllowed> pods = GetPods();
            IList<TypeAllowed> remPods = GetRemPods();
            IList<TypeAllowed> pos = GetPos();

            // Example: with only PodAllowed = [X], an order whose pod prints as "x" passes; any
            // other pod fails, because the empty POS and RemPod lists match nothing.
            if (!HaveAnyConfiguration(pods, remPods, pos)) return true;

            if (IsPodAllowed(order, pods)) return true;

            return IsPosAllowed(order, pos) || IsRemPodAllowed(order, remPods);
        }

        private static bool HaveAnyConfiguration(IEnumerable<TypeAllowed> pods, IEnumerable<TypeAllowed> remPods, IEnumerable<TypeAllowed> pos)
        {
            return pods.Any() || remPods.Any() || pos.Any();
        }

        private static bool IsPodAllowed(Order order, IEnumerable<TypeAllowed> pods)
        {
            return pods.Any(it => CompareString(it.Type.Value, order.Pod.ToString()));
        }

        private static bool IsRemPodAllowed(Order order, IEnumerable<TypeAllowed> remPods)
        {
            return remPods.Any(it => CompareString(it.Type.Value, order.RemPod.ToString()));
        }

        private static bool IsPosAllowed(Order order, IEnumerable<TypeAllowed> pos)
        {
            return pos.Any(it => CompareString(it.Type.Value, order.Pos));
        }

        private static bool CompareString(string value, string compare)
        {
            // Matching ignores case, and a null compare value never matches.
            return value.Equals(compare, System.StringComparison.InvariantCultureIgnoreCase);
        }

        private IList<TypeAllowed> GetPods()
        {
            // The allow lists are read again on every call, once per order.
            return WayOfWorkConfiguration.PodAllowed.ToList();
        }

        private IList<TypeAllowed> GetPos()
        {
            return WayOfWorkConfiguration.PosAllowed.ToList();
        }

        private IList<TypeAllowed> GetRemPods()
        {
            return WayOfWorkConfiguration.RemPodAllowed.ToList();
        }
    }
}
