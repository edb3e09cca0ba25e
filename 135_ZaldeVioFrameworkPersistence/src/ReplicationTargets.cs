/*
 * Holds replication destinations grouped per ReplicationRequest in nested concurrent dictionaries,
 * and converts them to and from the list-based ReplicationList.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using Raven.Abstractions.Replication;

namespace ZaldeVio.Framework.Persistence
{
	public class ReplicationTargets
	{
		public ReplicationTargets()
		{
			Targets = new ConcurrentDictionary<ReplicationRequest, ConcurrentDictionary<string, ReplicationDestination>>();
		}

		public ConcurrentDictionary<ReplicationRequest, ConcurrentDictionary<string, ReplicationDestination>>
			Targets { get; set; }

		public ReplicationList ToReplicationList()
		{
			// Each outer entry becomes a pair whose value is the same inner dictionary object, not
			// a copy.
			return new ReplicationList
			{
				List = Targets.Select(d => new KeyValuePair<ReplicationRequest, IDictionary<string, ReplicationDestination>>(d.Key, d.Value)).ToList()
			};
		}

		public static ReplicationTargets FromReplicationList(ReplicationList list)
		{
			// A null list gives an empty set instead of an exception.
			if(list == null)
			{
				return new ReplicationTargets();
			}
			// ToDictionary throws on duplicate request keys. Each inner dictionary is built by
			// copying the pairs of its source.
			return new ReplicationTargets
			{
				Targets = new ConcurrentDictionary<ReplicationRequest, ConcurrentDictionary<string, ReplicationDestination>>(list.List.ToDictionary(d => d.Key, d => new ConcurrentDictionary<string, ReplicationDestination>(d.Value)))
			};
		}
	}
}
