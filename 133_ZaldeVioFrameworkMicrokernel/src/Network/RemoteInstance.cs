/*
 * Describes a known remote instance of the microkernel: its name, database port, plugins, the HTTP
 * addresses it was reached on, the event topics it subscribes to (directly and by forwarding) with
 * their JSON filters, and its failover state. Addresses live in a list of RemoteUri entries
 * guarded by a lock on that list. RemoteHttpUri reads the most recently contacted entry, and
 * writing it adds or refreshes one. Value equality is built from nested comparers that treat topic
 * keys, filter lists and plugins as unordered sets. A promoted failover instance converts
 * implicitly into a PromotedInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices.Failover;

namespace ZaldeVio.Framework.Microkernel.Network {
  [Serializable]
  public partial class RemoteInstance : IEquatable<RemoteInstance> {
    /// <summary>
    /// Maps each topic name to its JSON filters for subscriptions made by this instance;
    /// NonSerialized, so binary serialization skips it.
    /// </summary>
    [NonSerialized]
    private IDictionary<string, IEnumerable<JObject>> _subscribedTopicsWithFilters;

    [NonSerialized]
    private IDictionary<string, IEnumerable<JObject>> _forwardingSubscribedTopicsWithFilters;

    /// <summary>
    /// Stateless comparer for one topic dictionary, shared by both instance comparers below.
    /// </summary>
    private static readonly IEqualityComparer<IDictionary<string, IEnumerable<JObject>>> TopicsWithFiltersEqualityComparerInstance = new TopicsWithFiltersEqualityComparer();

    /// <summary>
    /// Compares two instances only by their direct subscriptions and ignores every other field.
    /// </summary>
    private static readonly IEqualityComparer<RemoteInstance> SubscribedTopicsWithFiltersComparerInstance = new SubscribedTopicsWithFiltersEqualityComparer();

    public static IEqualityComparer<RemoteInstance> SubscribedTopicsWithFiltersComparer {
      get { return SubscribedTopicsWithFiltersComparerInstance; }
    }

    /// <summary>
    /// Compares direct and forwarding subscriptions together; Equals uses it, so both dictionaries
    /// must match for instances to be equal.
    /// </summary>
    private static readonly IEqualityComparer<RemoteInstance> AllSubscribedTopicsWithFiltersComparerInstance = new AllSubscribedTopicsWithFiltersEqualityComparer();

    public static IEqualityComparer<RemoteInstance> AllSubscribedTopicsWithFiltersComparer {
      get { return AllSubscribedTopicsWithFiltersComparerInstance; }
    }

    public string InstanceName { get; set; }

    /// <summary>
    /// Full http address. This is the url over that the instance could be contacted. No address
    /// information are available over an instance that subscribed to event topics through connecting
    /// to the event hub directly.
    /// </summary>
    /// <remarks>
    /// This is the latest state for this instance. That in word is this property returns the Uri that has had the latest contact with this insance.
    /// </remarks>
    public Uri RemoteHttpUri {
      // Picks the entry with the latest LastContactUtc, e.g. A contacted before B gives B's Uri;
      // with an empty list FirstOrDefault yields null, and so does the property.
      get {
        lock (RemoteUris) {
          RemoteUri remoteUri = RemoteUris.OrderByDescending(a => a.LastContactUtc).FirstOrDefault();
          return remoteUri != null ? remoteUri.Uri : null;
        }
      }
      // Setting never removes addresses: it refreshes a known Uri's contact time or appends a new
      // entry stamped now, so that Uri normally becomes the one the getter returns.
      set { AddOrUpdateRemoteHttpUri(value); }
    }

    /// <summary>
    /// All Http addresses this instance could be contacted on.
    /// </summary>
    public IList<RemoteUri> RemoteUris { get; set; }

    public string HttpPrefix { get; set; }

    public int DatabasePort { get; set; }

    public bool IsManuallyConfigured { get; set; }

    public IEnumerable<RemotePlugin> Plugins { get; set; }

    /// <summary>
    /// Ctor public only due to serialization.
    /// </summary>
    public RemoteInstance() {
      // Starts every collection empty rather than null, so Equals, the hash and the address
      // methods can enumerate them right after construction.
      Plugins = Enumerable.Empty<RemotePlugin>();
      SubscribedTopicsWithFilters =
        new Dictionary<string, IEnumerable<JObject>>();
      ForwardingSubscribedTopicsWithFilters =
        new Dictionary<string, IEnumerable<JObject>>();
      RemoteUris = new List<RemoteUri>();
    }

    public IDictionary<string, IEnumerable<JObject>> SubscribedTopicsWithFilters
    {
      get { return _subscribedTopicsWithFilters; }
      set { _subscribedTopicsWithFilters = value; }
    }

    public IDictionary<string, IEnumerable<JObject>> ForwardingSubscribedTopicsWithFilters
    {
      get { return _forwardingSubscribedTopicsWithFilters; }
      set { _forwardingSubscribedTopicsWithFilters = value; }
    }

    /// <summary>
    /// Latest contact with this instance in utc.
    /// </summary>
    public DateTime LastContactUtc { get; set; }

    public string FailoverForInstance { get; set; }

    public bool IsFailoverPromoted { get; set; }

    public DateTime? FailoverPromotedAt { get; set; }

    public bool IsManuallyPromoted { get; set; }

    public bool HasReplacedKnownInstance { get; set; }

    /// <summary>
    /// Returns true when the Uri was new and appended, and false when an entry with an equal Uri
    /// (Uri ==) only had its contact time set to now. It takes the same lock as the RemoteHttpUri
    /// getter, so a read never sees the list mid-change.
    /// </summary>
    public bool AddOrUpdateRemoteHttpUri(Uri uri) {
      lock (RemoteUris) {
        RemoteUri remoteUri = RemoteUris.FirstOrDefault(a => a.Uri == uri);
        if (remoteUri != null) {
          remoteUri.LastContactUtc = DateTime.UtcNow;
          return false;
        }
        RemoteUris.Add(new RemoteUri {
          Uri = uri,
          LastContactUtc = DateTime.UtcNow
        });
        return true;
      }
    }

    #region Equality Members

    /// <summary>
    /// Ignores addresses, HttpPrefix, contact time and the manual and replacement flags. Name and
    /// failover target match without regard to case, plugins match as sets through RemotePlugin
    /// equality, and both subscription dictionaries are compared.
    /// </summary>
    public bool Equals(RemoteInstance other) {
      if (ReferenceEquals(null, other)) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }

      return string.Equals(this.InstanceName, other.InstanceName, StringComparison.InvariantCultureIgnoreCase) &&
        this.DatabasePort == other.DatabasePort &&
        new HashSet<RemotePlugin>(this.Plugins).SetEquals(other.Plugins) &&
        AllSubscribedTopicsWithFiltersComparerInstance.Equals(this, other) &&
        string.Equals(this.FailoverForInstance, other.FailoverForInstance, StringComparison.InvariantCultureIgnoreCase) &&
        this.IsFailoverPromoted == other.IsFailoverPromoted &&
        this.FailoverPromotedAt == other.FailoverPromotedAt;
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) {
        return false;
      }
      if (ReferenceEquals(this, obj)) {
        return true;
      }
      if (obj.GetType() != GetType()) {
        return false;
      }
      return Equals((RemoteInstance) obj);
    }

    /// <summary>
    /// Hashes only the lower-cased name, so instances Equals treats as equal (same name in any
    /// case) share a hash; a null name hashes to 0.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        if (InstanceName == null) {
          return 0;
        }

        return InstanceName.ToLowerInvariant().GetHashCode();
      }
    }

    public static bool operator ==(RemoteInstance left, RemoteInstance right) {
      return Equals(left, right);
    }

    public static bool operator !=(RemoteInstance left, RemoteInstance right) {
      return !Equals(left, right);
    }

    #region Nested type: SubscribedTopicsWithFiltersEqualityComparer

    private sealed class SubscribedTopicsWithFiltersEqualityComparer : IEqualityComparer<RemoteInstance> {
      #region IEqualityComparer<RemoteInstance> Members

      public bool Equals(RemoteInstance x, RemoteInstance y) {
        if (ReferenceEquals(x, y)) {
          return true;
        }
        if (ReferenceEquals(x, null)) {
          return false;
        }
        if (ReferenceEquals(y, null)) {
          return false;
        }
        if (x.GetType() != y.GetType()) {
          return false;
        }
        // The dictionary comparer counts two null dictionaries as equal, but not one null and one
        // present.
        return TopicsWithFiltersEqualityComparerInstance.Equals(x.SubscribedTopicsWithFilters,
          y.SubscribedTopicsWithFilters);
}

      public int GetHashCode(RemoteInstance obj) {
        return TopicsWithFiltersEqualityComparerInstance.GetHashCode(obj.SubscribedTopicsWithFilters);
      }

      #endregion
    }

    #endregion

    #region Nested type: AllSubscribedTopicsWithFiltersEqualityComparer

    private sealed class AllSubscribedTopicsWithFiltersEqualityComparer : IEqualityComparer<RemoteInstance> {
      #region IEqualityComparer<RemoteInstance> Members

      public bool Equals(RemoteInstance x, RemoteInstance y) {
        if (ReferenceEquals(x, y)) {
          return true;
        }
        if (ReferenceEquals(x, null)) {
          return false;
        }
        if (ReferenceEquals(y, null)) {
          return false;
        }
        if (x.GetType() != y.GetType()) {
          return false;
        }
        return TopicsWithFiltersEqualityComparerInstance.Equals(x.SubscribedTopicsWithFilters, y.SubscribedTopicsWithFilters) &&
          TopicsWithFiltersEqualityComparerInstance.Equals(x.ForwardingSubscribedTopicsWithFilters, y.ForwardingSubscribedTopicsWithFilters);
      }

      public int GetHashCode(RemoteInstance obj) {
        // Multiply-then-XOR keeps two equal dictionary hashes from cancelling: with both equal to
        // h, plain XOR would give 0, while this gives (h*397)^h.
        return (TopicsWithFiltersEqualityComparerInstance.GetHashCode(obj.SubscribedTopicsWithFilters) * 397) ^ TopicsWithFiltersEqualityComparerInstance.GetHashCode(obj.ForwardingSubscribedTopicsWithFilters);
      }

      #endregion
    }

    #endregion

    #region Nested type: TopicsWithFiltersEqualityComparer

    private sealed partial class TopicsWithFiltersEqualityComparer : IEqualityComparer<IDictionary<string, IEnumerable<JObject>>> {
      private static readonly TopicsEqualityComparer TopicsEqualityComparer = new TopicsEqualityComparer();

      #region IEqualityComparer<IDictionary<string, IEnumerable<JObject>>> Members

      public bool Equals(IDictionary<string, IEnumerable<JObject>> x, IDictionary<string, IEnumerable<JObject>> y) {
        if (ReferenceEquals(x, y)) {
          return true;
        }
        if (ReferenceEquals(x, null)) {
          return false;
        }
        if (ReferenceEquals(y, null)) {
          return false;
        }
        // A size mismatch already rules out equal key sets, so the set work is skipped.
        if (x.Count != y.Count) {
          return false;
        }
        // Keys are compared as a set using default case-sensitive string equality, so "Orders" and
        // "orders" are different topics.
        if (!TopicsEqualityComparer.Equals(x.Keys, y.Keys)) {
          return false;
        }
        // Key sets match here, so y[key] always finds an entry. Each filter list becomes a set
        // under JToken deep equality. For example, [f1, f2] and [f2, f1, f1] are equal, but [f1]
        // and [f1, f2] are not.
        return x.All(
          topicAndFilters => new HashSet<JObject>(topicAndFilters.Value, JToken.EqualityComparer)
            .SetEquals(y[topicAndFilters.Key]));
      }

      public int GetHashCode(IDictionary<string, IEnumerable<JObject>> obj) {
        // Starts from the key-set hash and XORs in each filter-set hash; XOR does not depend on
        // order, so dictionary enumeration order cannot change the result.
        int hash = TopicsEqualityComparer.GetHashCode(obj.Keys);
        return obj.Values.Aggregate(hash, (current, entry) => current ^ GetHashCode(entry));
      }

      // Order and repeats do not count, as in Equals.
      private static int GetHashCode(IEnumerable<JObject> filters) {
        // A null filter list hashes like an empty one, to 0. JToken.EqualityComparer hashes by
        // content, which matches the deep equality used in Equals.
        return new HashSet<JObject>(filters ?? Enumerable.Empty<JObject>(), JToken.EqualityComparer)
          .Aggregate(0, (current, filter) => current ^ JToken.EqualityComparer.GetHashCode(filter));
      }

      #endregion
    }

    #region Nested type: TopicsEqualityComparer

    private sealed class TopicsEqualityComparer : IEqualityComparer<IEnumerable<string>> {
      #region IEqualityComparer<IEnumerable<string>> Members

      public bool Equals(IEnumerable<string> x, IEnumerable<string> y) {
        if (ReferenceEquals(x, y)) {
          return true;
        }
        if (ReferenceEquals(x, null)) {
          return false;
        }
        if (ReferenceEquals(y, null)) {
          return false;
        }
        return new HashSet<string>(x).SetEquals(y);
      }

      public int GetHashCode(IEnumerable<string> obj) {
        var stringSet = new HashSet<string>(obj);
        // Seeds with the distinct count and XORs in each string's hash. For example, ["a", "b",
        // "a"] becomes {a, b}, so the result is 2 ^ hash(a) ^ hash(b), the same as for ["b", "a"].
        return stringSet.Aggregate(stringSet.Count, (current, entry) => current ^ entry.GetHashCode());
      }

      #endregion
    }

    #endregion

    #endregion

    #endregion

    public static implicit operator PromotedInstance(RemoteInstance remoteInstance) {
      if (remoteInstance == null || !remoteInstance.IsFailoverPromoted) {
        return null;
      }
      string httpPrefix = string.IsNullOrWhiteSpace(remoteInstance.HttpPrefix) ?
        remoteInstance.RemoteHttpUri.Segments
        .Take(remoteInstance.RemoteHttpUri.Segments.Length - 1).Join(null) :
        remoteInstance.HttpPrefix;
      var uriBuilder = new UriBuilder(remoteInstance.RemoteHttpUri) { Path = httpPrefix };
      return new PromotedInstance {
        IsLocal = false,
        BaseAddress = uriBuilder.Uri,
        InstanceName = remoteInstance.InstanceName
      };
    }
  }
}
