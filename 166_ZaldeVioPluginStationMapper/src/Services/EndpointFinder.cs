/*
 * Keeps an in-memory table of endpoints built from the topology's resolved instance. It rebuilds
 * the table whenever the topology reports a change. Load must run before Endpoints or GetEndpoint
 * are used. It fills the table once without publishing anything, then subscribes to
 * TopologyChanged. Each later change rebuilds the table, compares it with the previous one by id,
 * logs the differences and publishes an EndpointChangedMessage for each changed id. Dispose
 * removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.StationMapper.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Model;
using Endpoint = ZaldeVio.Plugin.StationMapper.Model.Endpoint;

namespace ZaldeVio.Plugin.StationMapper.Services
{
    [Export(typeof(IEndpointFinder))]
    public class EndpointFinder : IEndpointFinder, IDisposable
    {
        /// <summary>
        /// The whole dictionary is replaced on each update rather than edited. Readers of Endpoints
        /// therefore see either the old table or the new one, never a mix.
        /// </summary>
        private IDictionary<string, Endpoint> _endpoints;

        [Import]
        public ITopology Topology { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        public IEnumerable<Endpoint> Endpoints { get { return _endpoints.Select(it => it.Value); } }

        public EndpointFinder()
        {
            _endpoints = new Dictionary<string, Endpoint>();
        }

        public void Load()
        {
            // The first fill passes no flag, so startup endpoints are not published as changes.
            // Subscribing afterwards means only later topology changes send notifications.
            UpdateEndpoints();
            Topology.TopologyChanged += UpdateEndpointsWhenTopologyChanges;
        }

        void UpdateEndpointsWhenTopologyChanges(object sender, TopologyChangedEventArgs args)
        {
            UpdateEndpoints(true);
        }

        /// <summary>
        /// A null Endpoints collection is treated as empty. In that case every id already in the
        /// table is reported as removed.
        /// </summary>
        void UpdateEndpoints(bool notifyChanges = false)
        {
            var resolvedInstance = Topology.GetResolvedInstance();
            List<Endpoint> updatedEndpoints =
                (resolvedInstance.Endpoints ?? Enumerable.Empty<ResolvedEndpoint>())
                .Select(it => it.ToEndpoint())
                .ToList();
            List<string> addedIds = new List<string>();
            List<string> updatedIds = new List<string>();
            // Computed against the old table before it is replaced. Ids are matched with a
            // case-sensitive Except.
            var removedIds = _endpoints.Keys.Except(updatedEndpoints.Select(it => it.Id)).ToList();
            updatedEndpoints.Each(
                updatedEndpoint =>
                {
                    Endpoint originalEndpoint;
                    // Uses the old table's default, case-sensitive comparer. An id that changes
                    // only in letter case counts as added, and its old spelling counts as removed.
                    _endpoints.TryGetValue(updatedEndpoint.Id, out originalEndpoint);
                    if (originalEndpoint == null)
                    {
                        addedIds.Add(updatedEndpoint.Id);
                    }
                    else if (!originalEndpoint.Equals(updatedEndpoint))
                    {
                        updatedIds.Add(updatedEndpoint.Id);
                    }
                }
            );
            // Ids that differ only in letter case collapse into one entry, and the last one in
            // topology order is kept. The resulting dictionary still uses the default,
            // case-sensitive key comparer.
            _endpoints =
                updatedEndpoints
                    .GroupBy(it => it.Id, StringComparer.InvariantCultureIgnoreCase)
                    .Select(it => it.Last())
                    .ToDictionary(it => it.Id, it => it);
            if (!notifyChanges) return;
            // Example: the old table holds {A, B} and the new one holds {B', C}, where B' differs
            // from B. That gives C added, B updated and A removed, so three messages are
            // published. Distinct keeps an id from being sent twice.
            var changedIds = addedIds.Concat(updatedIds).Concat(removedIds).Distinct().ToList();
            addedIds.Each(it => Logger.WriteDebug("The Endpoint {0} was added.".Fmt(it)));
            updatedIds.Each(it => Logger.WriteDebug("The Endpoint {0} was updated.".Fmt(it)));
            removedIds.Each(it => Logger.WriteDebug("The Endpoint {0} was removed.".Fmt(it)));
            // Publishing is asynchronous and its result is not awaited. The method returns without
            // waiting for subscribers to handle the messages.
            changedIds.Each(it => MessageHub.PublishAsync(new EndpointChangedMessage{Id = it}));
        }

        public void Dispose()
        {
            Topology.TopologyChanged -= UpdateEndpointsWhenTopologyChanges;
        }

        public Endpoint GetEndpoint(string id, string hardwareType = null)
        {
            // Matches ids case-insensitively. An endpoint whose id is blank matches only a blank
            // or null request id. If nothing matches, null is returned and the hardware-type check
            // is skipped.
            var endpoint =
                Endpoints.FirstOrDefault(
                    it => it.Id.IsNullOrWhiteSpace() ? id.IsNullOrWhiteSpace() : it.Id.Equals(id, StringComparison.InvariantCultureIgnoreCase)
                );
            // The topology is asked again only when a hardware type is given and the cached
            // endpoint has a different one.
            if (hardwareType.IsNotNullOrWhiteSpace() && endpoint != null && !endpoint.HardwareType.Equals(hardwareType, StringComparison.InvariantCultureIgnoreCase))
            {
                // This result is not stored in the table, so the next call resolves it again.
                endpoint = Topology.ResolveEndpoint(id, hardwareType).ToEndpoint();
            }
            return endpoint;
        }
    }
}
