/*
 * Wraps a library query behind the framework's queryable interfaces and caps every query at 10000
 * results. Include and Search build a new wrapped query and return a new instance, which applies
 * the cap again. Statistics registers a statistics holder on the current query and returns the
 * same instance. Enumerating the wrapper runs the query through the library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Raven.Client;
using Raven.Client.Linq;

namespace ZaldeVio.Framework.Persistence
{
    internal class PersistenceQueryable<T> : IPersistenceQueryable<T>, IExtendedPersistenceQueryable<T>
    {
        private readonly IRavenQueryable<T> _rq;

        public PersistenceQueryable(IRavenQueryable<T> rq)
        {
            // Every instance applies Take(10000) at construction; the cast relies on the library's
            // Take returning its own queryable type.
            _rq = (IRavenQueryable<T>) rq.Take(10000);
        }

        public IQueryable<T> WrappedQuery
        {
            get { return _rq; }
        }

        public Expression Expression
        {
            get { return _rq.Expression; }
        }

        public Type ElementType
        {
            get { return _rq.ElementType; }
        }

        public IQueryProvider Provider
        {
            get { return _rq.Provider; }
        }

        public IPersistenceQueryable<T> Statistics(out IPersistenceQueryStatistics stats)
        {
            RavenQueryStatistics rs;
            // The statistics are filled when the query executes, so stats should be read after
            // enumerating.
            _rq.Statistics(out rs);

            stats = new PersistenceQueryStatistics(rs);
            return this;
        }

        public IPersistenceQueryable<T> Include(Expression<Func<T, object>> path)
        {
            IRavenQueryable<T> include = _rq.Include(path);
            return new PersistenceQueryable<T>(include);
        }

        public IPersistenceQueryable<T> Include<TInclude>(Expression<Func<T, object>> path)
        {
            IRavenQueryable<T> include = _rq.Include<T, TInclude>(path);
            return new PersistenceQueryable<T>(include);
        }

        /// <summary>
        /// EscapeAll by default escapes the search terms, so query syntax in the terms is searched
        /// as plain text.
        /// </summary>
        public IPersistenceQueryable<T> Search(Expression<Func<T, object>> fieldExpression, string searchTerms, decimal boost = 1,
            SearchOptions searchOptions = SearchOptions.Or, EscapeQueryOptions escapeQueryOptions = EscapeQueryOptions.EscapeAll)
        {
            // Parse converts each framework option to the library's type; when not given, a boost
            // of 1 and Or are passed through unchanged.
            IRavenQueryable<T> search = _rq.Search(fieldExpression, searchTerms, boost,
                searchOptions.Parse(), escapeQueryOptions.Parse());
            return new PersistenceQueryable<T>(search);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _rq.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable) _rq).GetEnumerator();
        }
    }
}
