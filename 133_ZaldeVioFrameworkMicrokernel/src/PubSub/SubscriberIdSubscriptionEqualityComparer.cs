/*
 * Equality comparer for subscriptions that matches on runtime type and SubscriberId, with one
 * shared instance created on first access.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    ///     Compares one subscription to another by SubscriberId.
    /// </summary>
    public sealed class SubscriberIdSubscriptionEqualityComparer : IEqualityComparer<ISubscription>
    {
        private static IEqualityComparer<ISubscription> _instance = null;

        public static IEqualityComparer<ISubscription> Instance => _instance ?? (_instance = new SubscriberIdSubscriptionEqualityComparer());

        public bool Equals(ISubscription x, ISubscription y)
        {
            // Two nulls or one reference match; otherwise both must be non-null, of the same type,
            // with equal ids.
            return x == y || (x != null && y != null && x.GetType() == y.GetType() && string.Equals(x.SubscriberId, y.SubscriberId, System.StringComparison.InvariantCulture));
        }

        public int GetHashCode(ISubscription obj)
        {
            var comparer = System.StringComparer.InvariantCulture;

            // Hashes only the id, with null as 0, so equal subscriptions share a hash.
            return obj.SubscriberId == null ? 0 : comparer.GetHashCode(obj.SubscriberId);
        }
    }
}
