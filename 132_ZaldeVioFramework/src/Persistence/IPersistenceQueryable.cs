/*
 * Query statistics plus a LINQ queryable that adds statistics capture, includes and field search;
 * standard LINQ operators return IQueryable<T>, so call these methods first.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;

    public interface IPersistenceQueryStatistics
    {
        bool IsStale { get; }

        long DurationMilliseconds { get; }

        int TotalResults { get; }

        int SkippedResults { get; }

        DateTime Timestamp { get; }
    }

    public interface IPersistenceQueryable<T> : IOrderedQueryable<T>
    {
        /// <summary>
        /// stats is an out parameter, so it is assigned by the time this call returns.
        /// </summary>
        IPersistenceQueryable<T> Statistics(out IPersistenceQueryStatistics stats);

        IPersistenceQueryable<T> Include(Expression<Func<T, object>> path);

        IPersistenceQueryable<T> Include<TInclude>(Expression<Func<T, object>> path);

        /// <summary>
        /// When left unspecified, a search uses boost 1, SearchOptions.Guess and
        /// EscapeQueryOptions.EscapeAll.
        /// </summary>
        IPersistenceQueryable<T> Search(Expression<Func<T, object>> fieldExpression, string searchTerms,
            decimal boost = 1m,
            SearchOptions searchOptions = SearchOptions.Guess,
            EscapeQueryOptions escapeQueryOptions = EscapeQueryOptions.EscapeAll);
    }
}
