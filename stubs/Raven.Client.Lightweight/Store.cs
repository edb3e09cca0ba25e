// Stand-in for RavenDB 2.5 Raven.Client (IDocumentStore), Raven.Client.Document (DocumentStore, DocumentConvention,
// BulkInsertOperation), Raven.Client.Listeners and Raven.Client.Util (Inflector).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Client.Extensions;
using Raven.Client.Listeners;
using Raven.Client.Util;
using Raven.Json.Linq;

namespace Raven.Client
{
    public interface IDocumentStore : IDisposable
    {
        string Identifier { get; set; }
        IDatabaseCommands DatabaseCommands { get; }
        DocumentConvention Conventions { get; }
        IDocumentStore Initialize();
        IDocumentSession OpenSession();
        IDocumentSession OpenSession(string database);
        IAsyncDocumentSession OpenAsyncSession();
        IAsyncDocumentSession OpenAsyncSession(string database);
        BulkInsertOperation BulkInsert(string database = null);
    }
}

namespace Raven.Client.Listeners
{
    /// <summary>Registered on a store; the stand-in server keeps one copy of each document, so no conflict reaches it.</summary>
    public interface IDocumentConflictListener
    {
    }
}

namespace Raven.Client.Util
{
    public static class Inflector
    {
        public static string Pluralize(string word)
        {
            if (string.IsNullOrEmpty(word)) return word;
            var lower = word.ToLowerInvariant();
            if (lower.EndsWith("y") && word.Length > 1 && "aeiou".IndexOf(lower[lower.Length - 2]) < 0)
                return word.Substring(0, word.Length - 1) + "ies";
            if (lower.EndsWith("s") || lower.EndsWith("x") || lower.EndsWith("z") || lower.EndsWith("ch") || lower.EndsWith("sh"))
                return word + "es";
            return word + "s";
        }
    }
}

namespace Raven.Client.Document
{
    public enum ConsistencyOptions
    {
        QueryYourWrites
    }

    public enum FailoverBehavior
    {
        FailImmediately
    }

    public class DocumentConvention
    {
        public DocumentConvention()
        {
            FindIdentityProperty = member => member.Name == "Id";
            ShouldCacheRequest = url => true;
        }

        public ConsistencyOptions DefaultQueryingConsistency { get; set; }
        public FailoverBehavior FailoverBehavior { get; set; }
        public Func<MemberInfo, bool> FindIdentityProperty { get; set; }
        public Func<string, bool> ShouldCacheRequest { get; set; }

        /// <summary>The collection of a type: its name in the plural ("Order" gives "Orders").</summary>
        public static string DefaultTypeTagName(Type t)
        {
            if (!t.IsGenericType) return Inflector.Pluralize(t.Name);
            var name = t.Name.Substring(0, t.Name.IndexOf('`'));
            return t.GetGenericArguments().Aggregate(name, (n, a) => n + "Of" + a.Name);
        }

        public string GetTypeTagName(Type type) => DefaultTypeTagName(type);

        /// <summary>The property or field that holds the document key: a string key, or the number after its last '/'.</summary>
        internal MemberInfo GetIdentityProperty(Type type)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            return type.GetProperties(flags).Cast<MemberInfo>().Concat(type.GetFields(flags).Where(f => !f.Name.EndsWith(">k__BackingField")))
                .FirstOrDefault(FindIdentityProperty);
        }

        internal static string GetKey(MemberInfo identity, object entity, string tag)
        {
            var value = identity is PropertyInfo p ? p.GetValue(entity) : ((FieldInfo) identity)?.GetValue(entity);
            if (value is string key)
                return key.Length == 0 ? null : key;
            return value == null || Convert.ToInt64(value) == 0 ? null : tag.ToLowerInvariant() + "/" + value;
        }

        internal static void SetKey(MemberInfo identity, object entity, string key)
        {
            var type = identity is PropertyInfo p ? p.PropertyType : ((FieldInfo) identity).FieldType;
            var value = type == typeof(string) ? key : long.TryParse(key.Substring(key.LastIndexOf('/') + 1), out var number) ? Convert.ChangeType(number, type) : null;
            if (value == null && type != typeof(string))
                return;
            // A read-only key property (one computed from other members) is left as it is, as Raven does.
            if (identity is PropertyInfo property)
            {
                if (property.CanWrite)
                    property.SetValue(entity, value);
            }
            else
                ((FieldInfo) identity).SetValue(entity, value);
        }
    }

    public class DocumentStore : IDocumentStore
    {
        private readonly List<IDocumentConflictListener> _conflictListeners = new List<IDocumentConflictListener>();
        private string _identifier;

        public DocumentStore()
        {
            Conventions = new DocumentConvention();
        }

        public string Url { get; set; }
        public string DefaultDatabase { get; set; }
        public DocumentConvention Conventions { get; set; }

        public string Identifier
        {
            get { return _identifier ?? (Url == null ? null : DefaultDatabase == null ? Url : Url + " (DB: " + DefaultDatabase + ")"); }
            set { _identifier = value; }
        }

        public IDatabaseCommands DatabaseCommands => new ServerClient(Url, DefaultDatabase);

        /// <summary>The default database is created when it does not exist yet, as the real client does.</summary>
        public virtual IDocumentStore Initialize()
        {
            if (DefaultDatabase != null)
                DatabaseCommands.ForSystemDatabase().EnsureDatabaseExists(DefaultDatabase, ignoreFailures: true);
            return this;
        }

        public DocumentStore RegisterListener(IDocumentConflictListener conflictListener)
        {
            _conflictListeners.Add(conflictListener);
            return this;
        }

        public IDocumentSession OpenSession() => OpenSession(DefaultDatabase);

        public IDocumentSession OpenSession(string database) => new DocumentSession(this, new ServerClient(Url, database));

        public IAsyncDocumentSession OpenAsyncSession() => OpenAsyncSession(DefaultDatabase);

        public IAsyncDocumentSession OpenAsyncSession(string database) => new AsyncDocumentSession(new DocumentSession(this, new ServerClient(Url, database)));

        public BulkInsertOperation BulkInsert(string database = null) => new BulkInsertOperation(new ServerClient(Url, database ?? DefaultDatabase));

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Collects documents and sends them in one batch when disposed.</summary>
    public class BulkInsertOperation : IDisposable
    {
        private readonly ServerClient _commands;
        private readonly JArray _batch = new JArray();

        internal BulkInsertOperation(ServerClient commands)
        {
            _commands = commands;
        }

        public void Store(RavenJObject document, RavenJObject metadata, string id)
        {
            _batch.Add(new JObject { ["Method"] = "PUT", ["Key"] = id, ["Metadata"] = metadata.Inner.DeepClone(), ["Data"] = document.Inner.DeepClone() });
        }

        public void Dispose()
        {
            if (_batch.Count > 0)
                _commands.Batch(_batch);
        }
    }
}
