// Stand-in for RavenDB 2.5 queries (Raven.Client IRavenQueryable, IDocumentQuery, LinqExtensions, Raven.Client.Linq):
// the server returns the documents of a collection or of an index (filtered by a Lucene-style query), and the LINQ
// operators run over them on the client.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Raven.Client.Document;
using Raven.Client.Linq;
using Raven.Json.Linq;

namespace Raven.Client
{
    public enum SearchOptions
    {
        Or,
        And,
        Not,
        Guess
    }

    public enum EscapeQueryOptions
    {
        EscapeAll,
        AllowPostfixWildcard,
        AllowAllWildcards,
        RawQuery
    }

    public class RavenQueryStatistics
    {
        public bool IsStale { get; set; }
        public long DurationMilliseconds { get; set; }
        public int TotalResults { get; set; }
        public int SkippedResults { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public interface IDocumentQueryCustomization
    {
        IDocumentQueryCustomization WaitForNonStaleResultsAsOfNow();
    }

    public interface IDocumentQuery<T> : IEnumerable<T>
    {
        IDocumentQuery<T> WhereEquals(string fieldName, object value);
        IDocumentQuery<T> WhereLessThan(string fieldName, object value);
        IDocumentQuery<T> AndAlso();
        IDocumentQuery<T> Take(int count);
        IDocumentQuery<T> OrderBy(params string[] fields);
    }

    public static class LinqExtensions
    {
        public static IRavenQueryable<TResult> Include<TResult, TInclude>(this IRavenQueryable<TResult> source, Expression<Func<TResult, object>> path)
        {
            return source.Include(path);
        }

        /// <summary>Keeps the items whose field holds the terms (any of them for Or, all for And, none for Not).</summary>
        public static IRavenQueryable<T> Search<T>(this IRavenQueryable<T> self, Expression<Func<T, object>> fieldSelector, string searchTerms,
            decimal boost = 1, SearchOptions options = SearchOptions.Guess, EscapeQueryOptions escapeQueryOptions = EscapeQueryOptions.EscapeAll)
        {
            var matches = Expression.Call(typeof(LinqExtensions).GetMethod(nameof(Matches), BindingFlags.NonPublic | BindingFlags.Static),
                Expression.Convert(fieldSelector.Body, typeof(object)), Expression.Constant(searchTerms), Expression.Constant(options),
                Expression.Constant(escapeQueryOptions));
            return (IRavenQueryable<T>) self.Where(Expression.Lambda<Func<T, bool>>(matches, fieldSelector.Parameters));
        }

        public static Task<bool> AnyAsync<TSource>(this IQueryable<TSource> source)
        {
            return Task.Run(() => source.Any());
        }

        private static bool Matches(object value, string searchTerms, SearchOptions options, EscapeQueryOptions escape)
        {
            var words = (value is IEnumerable items && !(value is string) ? string.Join(" ", items.Cast<object>()) : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "")
                .Split(new[] { ' ', '\t', ',', '.', ';', '-', '/' }, StringSplitOptions.RemoveEmptyEntries);
            var terms = (searchTerms ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Func<string, bool> found = term =>
            {
                var pattern = escape == EscapeQueryOptions.EscapeAll ? Regex.Escape(term)
                    : escape == EscapeQueryOptions.AllowPostfixWildcard ? Regex.Escape(term.TrimEnd('*')) + (term.EndsWith("*") ? ".*" : "")
                    : Regex.Escape(term).Replace("\\*", ".*").Replace("\\?", ".");
                return words.Any(w => Regex.IsMatch(w, "^" + pattern + "$", RegexOptions.IgnoreCase));
            };
            switch (options)
            {
                case SearchOptions.And:
                    return terms.All(found);
                case SearchOptions.Not:
                    return !terms.Any(found);
                default:
                    return terms.Any(found);
            }
        }
    }
}

namespace Raven.Client.Linq
{
    public interface IRavenQueryable<T> : IOrderedQueryable<T>
    {
        IRavenQueryable<T> Statistics(out RavenQueryStatistics stats);
        IRavenQueryable<T> Include(Expression<Func<T, object>> path);
        IRavenQueryable<T> Customize(Action<IDocumentQueryCustomization> action);
    }

    /// <summary>What a query reads: a collection, or an index; shared by every queryable derived from it.</summary>
    internal class QueryContext : IDocumentQueryCustomization
    {
        private static readonly ConcurrentDictionary<string, LocalIndex> LocalIndexes = new ConcurrentDictionary<string, LocalIndex>();

        internal QueryContext(DocumentSession session, Type elementType, string indexName, string collection, bool isMapReduce)
        {
            Session = session;
            ElementType = elementType;
            IndexName = indexName;
            Collection = collection;
            IsMapReduce = isMapReduce;
            Stats = new RavenQueryStatistics();
        }

        internal DocumentSession Session { get; }
        internal Type ElementType { get; }
        internal string IndexName { get; }
        internal string Collection { get; }
        internal bool IsMapReduce { get; }
        internal RavenQueryStatistics Stats { get; }

        public IDocumentQueryCustomization WaitForNonStaleResultsAsOfNow()
        {
            // The stand-in server reads its index entries when it is queried, so results are never stale.
            return this;
        }

        internal static void RegisterIndex(string databaseUrl, string indexName, LocalIndex index)
        {
            LocalIndexes[databaseUrl + "|" + indexName] = index;
        }

        /// <summary>The source items: documents of the collection or index, or for a map/reduce index the reduced results.</summary>
        internal IList Fetch(string query = null, string sort = null, int start = 0, int pageSize = int.MaxValue)
        {
            var watch = Stopwatch.StartNew();
            var documents = Session.Commands.Query(IndexName, Collection, query, sort, start, pageSize);
            IList items;
            if (IsMapReduce && LocalIndexes.TryGetValue(Session.Commands + "|" + IndexName, out var index))
                items = index.Run(documents.Cast<JObject>().Select(o => RavenJson.ToObject((JObject) o["Data"], index.DocumentType)), ElementType);
            else
                items = ToList(Session.TrackResults(documents, ElementType), ElementType);
            Stats.TotalResults = items.Count;
            Stats.Timestamp = DateTime.UtcNow;
            Stats.DurationMilliseconds = watch.ElapsedMilliseconds;
            return items;
        }

        internal static IList ToList(IEnumerable<object> items, Type type)
        {
            var list = (IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var item in items)
                list.Add(item);
            return list;
        }
    }

    /// <summary>The compiled map and reduce of an index created by this process, run over the index's documents.</summary>
    internal class LocalIndex
    {
        internal Type DocumentType;
        internal Type ReduceResultType;
        internal Func<IEnumerable, IEnumerable> Map;
        internal Func<IEnumerable, IEnumerable> Reduce;

        internal IList Run(IEnumerable<object> documents, Type resultType)
        {
            var mapped = Convert(Map(QueryContext.ToList(documents, DocumentType)).Cast<object>(), ReduceResultType);
            var reduced = Reduce == null ? mapped : Convert(Reduce(mapped).Cast<object>(), ReduceResultType);
            return QueryContext.ToList(reduced.Cast<object>().Select(r => resultType.IsInstanceOfType(r) ? r : RavenJson.ToObject(RavenJson.FromObject(r), resultType)), resultType);
        }

        private static IList Convert(IEnumerable<object> items, Type type)
        {
            return QueryContext.ToList(items.Select(i => type.IsInstanceOfType(i) ? i : RavenJson.ToObject(RavenJson.FromObject(i), type)), type);
        }
    }

    internal class RavenQueryable<T> : IRavenQueryable<T>, IQueryProvider
    {
        private readonly QueryContext _context;

        internal RavenQueryable(QueryContext context, Expression expression = null)
        {
            _context = context;
            Expression = expression ?? Expression.Constant(this);
        }

        public Expression Expression { get; }
        public Type ElementType => typeof(T);
        public IQueryProvider Provider => this;

        public IRavenQueryable<T> Statistics(out RavenQueryStatistics stats)
        {
            stats = _context.Stats;
            return this;
        }

        public IRavenQueryable<T> Include(Expression<Func<T, object>> path)
        {
            // Includes only preload related documents into the session; the results are the same.
            return this;
        }

        public IRavenQueryable<T> Customize(Action<IDocumentQueryCustomization> action)
        {
            action(_context);
            return this;
        }

        public IEnumerator<T> GetEnumerator() => Execute<IEnumerable<T>>(Expression).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IQueryable CreateQuery(Expression expression)
        {
            var type = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable) Activator.CreateInstance(typeof(RavenQueryable<>).MakeGenericType(type), BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { _context, expression }, null);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new RavenQueryable<TElement>(_context, expression);

        public object Execute(Expression expression) => Execute<object>(expression);

        /// <summary>Runs the query's operators with LINQ to Objects over the documents the server returns.</summary>
        public TResult Execute<TResult>(Expression expression)
        {
            var source = _context.Fetch();
            var root = ((IEnumerable) source).AsQueryable();
            var rewritten = new RootReplacer(root).Visit(expression);
            if (typeof(TResult) == typeof(IEnumerable<T>))
                return (TResult) (object) root.Provider.CreateQuery<T>(rewritten);
            return root.Provider.Execute<TResult>(rewritten);
        }

        private class RootReplacer : ExpressionVisitor
        {
            private readonly IQueryable _root;

            public RootReplacer(IQueryable root)
            {
                _root = root;
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                return node.Value is IQueryProvider && node.Value is IQueryable ? Expression.Constant(_root) : node;
            }
        }
    }

    /// <summary>A Lucene-style query over an index: clauses are sent to the server, which filters and sorts the entries.</summary>
    internal class DocumentQuery<T> : IDocumentQuery<T>
    {
        private readonly QueryContext _context;
        private readonly StringBuilder _query = new StringBuilder();
        private string _sort;
        private int _take = int.MaxValue;

        internal DocumentQuery(DocumentSession session, string indexName, string collection)
        {
            _context = new QueryContext(session, typeof(T), indexName, collection, false);
        }

        public IDocumentQuery<T> WhereEquals(string fieldName, object value)
        {
            _query.Append(fieldName).Append(":\"").Append(Format(value)).Append('"');
            return this;
        }

        public IDocumentQuery<T> WhereLessThan(string fieldName, object value)
        {
            _query.Append(fieldName).Append(":{* TO \"").Append(Format(value)).Append("\"}");
            return this;
        }

        public IDocumentQuery<T> AndAlso()
        {
            _query.Append(" AND ");
            return this;
        }

        public IDocumentQuery<T> Take(int count)
        {
            _take = count;
            return this;
        }

        public IDocumentQuery<T> OrderBy(params string[] fields)
        {
            _sort = string.Join(",", fields);
            return this;
        }

        public IEnumerator<T> GetEnumerator() => _context.Fetch(_query.ToString(), _sort, 0, _take).Cast<T>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static string Format(object value)
        {
            return value is DateTime date ? date.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
