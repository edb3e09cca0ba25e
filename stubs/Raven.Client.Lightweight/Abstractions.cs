// Stand-in for RavenDB 2.5 Raven.Abstractions: the data, command, exception, indexing and replication types
// that 135 and 094 use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Raven.Json.Linq;

namespace Raven.Abstractions.Data
{
    /// <summary>A document version: a counter the server raises on every write, shown in GUID form.</summary>
    public class Etag : IEquatable<Etag>
    {
        public static readonly Etag Empty = new Etag(0);

        internal Etag(long changes)
        {
            Changes = changes;
        }

        internal long Changes { get; }

        public static Etag Parse(string value)
        {
            return new Etag(long.Parse(value.Replace("-", ""), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        public bool Equals(Etag other) => other != null && other.Changes == Changes;
        public override bool Equals(object obj) => Equals(obj as Etag);
        public override int GetHashCode() => Changes.GetHashCode();

        public override string ToString()
        {
            var hex = Changes.ToString("x32", CultureInfo.InvariantCulture);
            return $"{hex.Substring(0, 8)}-{hex.Substring(8, 4)}-{hex.Substring(12, 4)}-{hex.Substring(16, 4)}-{hex.Substring(20)}";
        }
    }

    public class DatabaseDocument
    {
        public DatabaseDocument()
        {
            Settings = new Dictionary<string, string>();
            SecuredSettings = new Dictionary<string, string>();
        }

        public string Id { get; set; }
        public Dictionary<string, string> Settings { get; set; }
        public Dictionary<string, string> SecuredSettings { get; set; }
        public bool Disabled { get; set; }
    }

    public class JsonDocumentMetadata
    {
        public string Key { get; set; }
        public Etag Etag { get; set; }
        public RavenJObject Metadata { get; set; }
    }

    public class JsonDocument : JsonDocumentMetadata
    {
        public RavenJObject DataAsJson { get; set; }
    }

    public class StreamResult<T>
    {
        public string Key { get; set; }
        public Etag Etag { get; set; }
        public RavenJObject Metadata { get; set; }
        public T Document { get; set; }
    }

    public enum PatchCommandType
    {
        Set
    }

    public class PatchRequest
    {
        public PatchCommandType Type { get; set; }
        public string Name { get; set; }
        public RavenJToken Value { get; set; }
    }

    public class IndexQuery
    {
        public string Query { get; set; }
    }

    public class DatabaseStatistics
    {
        public Guid DatabaseId { get; set; }
    }

    /// <summary>A server-side operation; the stand-in server finishes it before it answers.</summary>
    public class Operation
    {
        public void WaitForCompletion()
        {
        }

        public Task WaitForCompletionAsync()
        {
            return Task.FromResult(0);
        }
    }
}

namespace Raven.Abstractions.Commands
{
    public interface ICommandData
    {
        string Key { get; }
    }

    public class DeleteCommandData : ICommandData
    {
        public string Key { get; set; }
        public Raven.Abstractions.Data.Etag Etag { get; set; }
    }
}

namespace Raven.Abstractions.Exceptions
{
    public class ConcurrencyException : Exception
    {
        public ConcurrencyException(string message) : base(message)
        {
        }
    }

    public class IndexCompilationException : Exception
    {
        public IndexCompilationException(string message) : base(message)
        {
        }
    }
}

namespace Raven.Abstractions.Indexing
{
    public enum FieldIndexing
    {
        Analyzed
    }

    public class IndexDefinition
    {
        public string Map { get; set; }
        public string Reduce { get; set; }
    }
}

namespace Raven.Abstractions.Replication
{
    public enum TransitiveReplicationOptions
    {
        None,
        Replicate
    }

    public class ReplicationDestination
    {
        public string Url { get; set; }
        public string Database { get; set; }
        public TransitiveReplicationOptions TransitiveReplicationBehavior { get; set; }
    }

    public class ReplicationDocument
    {
        public ReplicationDocument()
        {
            Destinations = new List<ReplicationDestination>();
        }

        public List<ReplicationDestination> Destinations { get; set; }
    }
}

namespace Raven.Abstractions.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}

namespace Raven.Bundles.Replication.Data
{
    public class SourceReplicationInformation
    {
        public Guid ServerInstanceId { get; set; }
    }
}
