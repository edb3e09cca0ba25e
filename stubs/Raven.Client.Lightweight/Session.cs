// Stand-in for RavenDB 2.5 sessions (Raven.Client IDocumentSession, IAsyncDocumentSession and their Advanced
// operations): a unit of work that tracks the entities it loads and stores and saves them in one batch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Commands;
using Raven.Abstractions.Data;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Client.Linq;
using Raven.Json.Linq;

namespace Raven.Client
{
    public interface IDocumentSession : IDisposable
    {
        ISyncAdvancedSessionOperation Advanced { get; }
        IRavenQueryable<T> Query<T>();
        IRavenQueryable<T> Query<T>(string indexName, bool isMapReduce = false);
        void Store(object entity);
        void Store(object entity, string id);
        void Delete<T>(T entity);
        T Load<T>(string id);
        T[] Load<T>(IEnumerable<string> ids);
        void SaveChanges();
    }

    public interface ISyncAdvancedSessionOperation
    {
        bool UseOptimisticConcurrency { get; set; }
        IEnumerator<StreamResult<T>> Stream<T>(IQueryable<T> query);
        IEnumerator<StreamResult<T>> Stream<T>(Etag fromEtag);
        IDocumentQuery<T> LuceneQuery<T>();
        IDocumentQuery<T> LuceneQuery<T>(string indexName, bool isMapReduce = false);
        RavenJObject GetMetadataFor(object entity);
        void Defer(params ICommandData[] commands);
        T[] LoadStartingWith<T>(string keyPrefix, string matches = null, int start = 0, int pageSize = 25, string exclude = null);
    }

    public interface IAsyncDocumentSession : IDisposable
    {
        IAsyncAdvancedSessionOperations Advanced { get; }
        IRavenQueryable<T> Query<T>();
        IRavenQueryable<T> Query<T>(string indexName, bool isMapReduce = false);
        Task StoreAsync(object entity);
        Task StoreAsync(object entity, string id);
        void Delete<T>(T entity);
        Task<T> LoadAsync<T>(string id);
        Task<T[]> LoadAsync<T>(IEnumerable<string> ids);
        Task SaveChangesAsync();
    }

    public interface IAsyncAdvancedSessionOperations
    {
        bool UseOptimisticConcurrency { get; set; }
        Task<IEnumerable<T>> LoadStartingWithAsync<T>(string keyPrefix, int start = 0, int pageSize = 25, string exclude = null);
        void Defer(params ICommandData[] commands);
    }
}

namespace Raven.Client.Document
{
    internal class DocumentSession : IDocumentSession, ISyncAdvancedSessionOperation
    {
        private class Entry
        {
            public string Key;
            public object Entity;
            public Etag Etag;
            public RavenJObject Metadata;
            public string Original;
            public bool Deleted;
        }

        private readonly DocumentStore _store;
        private readonly Dictionary<object, Entry> _byEntity = new Dictionary<object, Entry>(new ReferenceComparer());
        private readonly Dictionary<string, Entry> _byKey = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
        private readonly List<ICommandData> _deferred = new List<ICommandData>();

        internal DocumentSession(DocumentStore store, ServerClient commands)
        {
            _store = store;
            Commands = commands;
        }

        internal ServerClient Commands { get; }
        internal DocumentConvention Conventions => _store.Conventions;

        public ISyncAdvancedSessionOperation Advanced => this;
        public bool UseOptimisticConcurrency { get; set; }

        public IRavenQueryable<T> Query<T>()
        {
            return new RavenQueryable<T>(new QueryContext(this, typeof(T), null, Conventions.GetTypeTagName(typeof(T)), false));
        }

        public IRavenQueryable<T> Query<T>(string indexName, bool isMapReduce = false)
        {
            return new RavenQueryable<T>(new QueryContext(this, typeof(T), indexName, null, isMapReduce));
        }

        public void Store(object entity)
        {
            Store(entity, null);
        }

        public void Store(object entity, string id)
        {
            if (_byEntity.ContainsKey(entity))
                return;
            var type = entity.GetType();
            var tag = Conventions.GetTypeTagName(type);
            var identity = Conventions.GetIdentityProperty(type);
            id = id ?? (identity == null ? null : DocumentConvention.GetKey(identity, entity, tag));
            if (string.IsNullOrEmpty(id))
                id = tag.ToLowerInvariant() + "/" + Commands.NextIdentity(tag.ToLowerInvariant());
            if (identity != null)
                DocumentConvention.SetKey(identity, entity, id);
            var metadata = new RavenJObject();
            metadata["Raven-Entity-Name"] = Conventions.GetTypeTagName(type);
            metadata["Raven-Clr-Type"] = type.FullName + ", " + type.Assembly.GetName().Name;
            Track(new Entry { Key = id, Entity = entity, Metadata = metadata });
        }

        public void Delete<T>(T entity)
        {
            if (!_byEntity.TryGetValue(entity, out var entry))
                throw new InvalidOperationException(entity + " is not associated with the session, cannot delete unknown entity instance");
            entry.Deleted = true;
        }

        public T Load<T>(string id)
        {
            if (_byKey.TryGetValue(id, out var entry))
                return entry.Deleted ? default(T) : (T) entry.Entity;
            var document = Commands.Get(id);
            return document == null ? default(T) : (T) TrackDocument(document.Key, document.Etag, document.Metadata.Object, document.DataAsJson.Object, typeof(T));
        }

        public T[] Load<T>(IEnumerable<string> ids)
        {
            return ids.Select(Load<T>).ToArray();
        }

        public void SaveChanges()
        {
            var batch = new JArray();
            var saved = new List<Entry>();
            foreach (var command in _deferred)
                batch.Add(new JObject { ["Method"] = "DELETE", ["Key"] = command.Key });
            foreach (var entry in _byEntity.Values)
            {
                var etag = UseOptimisticConcurrency ? entry.Etag?.ToString() : null;
                if (entry.Deleted)
                {
                    batch.Add(new JObject { ["Method"] = "DELETE", ["Key"] = entry.Key, ["Etag"] = etag });
                    saved.Add(entry);
                    continue;
                }
                var data = ToJson(entry.Entity);
                if (entry.Original == data.ToString())
                    continue;
                batch.Add(new JObject { ["Method"] = "PUT", ["Key"] = entry.Key, ["Etag"] = etag, ["Metadata"] = entry.Metadata.Object.DeepClone(), ["Data"] = data });
                saved.Add(entry);
            }
            if (batch.Count == 0)
                return;

            var results = Commands.Batch(batch);
            _deferred.Clear();
            foreach (var entry in saved)
            {
                if (entry.Deleted)
                {
                    _byEntity.Remove(entry.Entity);
                    _byKey.Remove(entry.Key);
                    continue;
                }
                var result = results.First(r => string.Equals((string) r["Key"], entry.Key, StringComparison.OrdinalIgnoreCase));
                entry.Etag = Etag.Parse((string) result["Etag"]);
                entry.Metadata = new RavenJObject((JObject) result["Metadata"]);
                entry.Original = ToJson(entry.Entity).ToString();
            }
        }

        public IEnumerator<StreamResult<T>> Stream<T>(IQueryable<T> query)
        {
            return query.ToList().Select(ToStreamResult).GetEnumerator();
        }

        public IEnumerator<StreamResult<T>> Stream<T>(Etag fromEtag)
        {
            return Commands.StartingWith("", null, 0, int.MaxValue, null).Cast<JObject>()
                .Where(o => Etag.Parse((string) o["Etag"]).Changes > fromEtag.Changes)
                .Select(o => new StreamResult<T>
                {
                    Key = (string) o["Key"],
                    Etag = Etag.Parse((string) o["Etag"]),
                    Metadata = new RavenJObject((JObject) o["Metadata"]),
                    Document = (T) RavenJson.ToObject((JObject) o["Data"], typeof(T))
                }).GetEnumerator();
        }

        public IDocumentQuery<T> LuceneQuery<T>()
        {
            return new DocumentQuery<T>(this, null, Conventions.GetTypeTagName(typeof(T)));
        }

        public IDocumentQuery<T> LuceneQuery<T>(string indexName, bool isMapReduce = false)
        {
            return new DocumentQuery<T>(this, indexName, null);
        }

        public RavenJObject GetMetadataFor(object entity)
        {
            if (!_byEntity.TryGetValue(entity, out var entry))
                throw new InvalidOperationException("Cannot get metadata for an entity that is not associated with the session.");
            return entry.Metadata;
        }

        public void Defer(params ICommandData[] commands)
        {
            _deferred.AddRange(commands);
        }

        public T[] LoadStartingWith<T>(string keyPrefix, string matches = null, int start = 0, int pageSize = 25, string exclude = null)
        {
            return TrackResults(Commands.StartingWith(keyPrefix, matches, start, pageSize, exclude), typeof(T)).Cast<T>().ToArray();
        }

        public void Dispose()
        {
        }

        /// <summary>Turns server documents into tracked entities; an entity the session already holds is returned as is.</summary>
        internal IEnumerable<object> TrackResults(JArray documents, Type type)
        {
            return documents.Cast<JObject>().Select(o => TrackDocument((string) o["Key"], Etag.Parse((string) o["Etag"]), (JObject) o["Metadata"], (JObject) o["Data"], type)).ToList();
        }

        private object TrackDocument(string key, Etag etag, JObject metadata, JObject data, Type type)
        {
            if (_byKey.TryGetValue(key, out var existing))
                return existing.Entity;
            var entity = RavenJson.ToObject(data, type);
            var identity = Conventions.GetIdentityProperty(entity.GetType());
            if (identity != null)
                DocumentConvention.SetKey(identity, entity, key);
            var entry = new Entry { Key = key, Entity = entity, Etag = etag, Metadata = new RavenJObject(metadata) };
            Track(entry);
            entry.Original = ToJson(entity).ToString();
            return entity;
        }

        private StreamResult<T> ToStreamResult<T>(T entity)
        {
            _byEntity.TryGetValue(entity, out var entry);
            return new StreamResult<T> { Document = entity, Key = entry?.Key, Etag = entry?.Etag, Metadata = entry?.Metadata };
        }

        private void Track(Entry entry)
        {
            _byEntity[entry.Entity] = entry;
            _byKey[entry.Key] = entry;
        }

        /// <summary>The stored form of an entity; its identity property is the document key and is left out.</summary>
        private JObject ToJson(object entity)
        {
            var json = RavenJson.FromObject(entity);
            var identity = Conventions.GetIdentityProperty(entity.GetType());
            if (identity != null)
                json.Remove(identity.Name);
            return json;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }

    /// <summary>The async session runs the sync session's HTTP calls on the thread pool.</summary>
    internal class AsyncDocumentSession : IAsyncDocumentSession, IAsyncAdvancedSessionOperations
    {
        private readonly DocumentSession _session;

        internal AsyncDocumentSession(DocumentSession session)
        {
            _session = session;
        }

        public IAsyncAdvancedSessionOperations Advanced => this;

        public bool UseOptimisticConcurrency
        {
            get { return _session.UseOptimisticConcurrency; }
            set { _session.UseOptimisticConcurrency = value; }
        }

        public IRavenQueryable<T> Query<T>() => _session.Query<T>();
        public IRavenQueryable<T> Query<T>(string indexName, bool isMapReduce = false) => _session.Query<T>(indexName, isMapReduce);
        public Task StoreAsync(object entity) => Task.Run(() => _session.Store(entity));
        public Task StoreAsync(object entity, string id) => Task.Run(() => _session.Store(entity, id));
        public void Delete<T>(T entity) => _session.Delete(entity);
        public Task<T> LoadAsync<T>(string id) => Task.Run(() => _session.Load<T>(id));
        public Task<T[]> LoadAsync<T>(IEnumerable<string> ids) => Task.Run(() => _session.Load<T>(ids));
        public Task SaveChangesAsync() => Task.Run(() => _session.SaveChanges());

        public Task<IEnumerable<T>> LoadStartingWithAsync<T>(string keyPrefix, int start = 0, int pageSize = 25, string exclude = null)
        {
            return Task.Run(() => (IEnumerable<T>) _session.LoadStartingWith<T>(keyPrefix, null, start, pageSize, exclude));
        }

        public void Defer(params ICommandData[] commands) => _session.Defer(commands);

        public void Dispose() => _session.Dispose();
    }
}
