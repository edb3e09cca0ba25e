/*
 * Sync session extras: the optimistic concurrency switch and streaming a query's results as an
 * IEnumerable.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System.Collections.Generic;
    using System.Linq;

    public interface ISyncAdvancedSessionOperations
    {
        bool UseOptimisticConcurrency { get; set; }

        IEnumerable<T> Stream<T>(IQueryable<T> query);
    }
}
