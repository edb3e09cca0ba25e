/*
 * Wraps an ITopology and passes its calls straight through, while routing TopologyChanged
 * subscriptions through an EventHandlerProxyRepository. The repository wraps each caller's handler
 * once and counts repeated subscriptions. It calls AttachTopologyChanged or DetachTopologyChanged
 * with the wrapper's handle, so the inner topology only sees wrappers. Serialization stores just
 * the inner topology, and deserializing builds a fresh, empty repository.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Topology
{
    [Serializable]
    public class TopologyProxy : ITopology, ISerializable
    {
        /// <summary>
        /// Key under which GetObjectData stores the inner topology and the serialization
        /// constructor reads it back.
        /// </summary>
        private const string TopologySerializationName = "Topology";

        private readonly ITopology _topology;
        private readonly Utility.AppDomain.EventHandlerProxyRepository<TopologyChangedEventArgs>
            _topologyChangedRepository;

        public TopologyProxy(ITopology topology)
        {
            _topology = topology;
            _topologyChangedRepository =
                new Utility.AppDomain.EventHandlerProxyRepository<TopologyChangedEventArgs>(
                    AttachTopologyChanged, DetachTopologyChanged);
        }

        /// <summary>
        /// Chains to the public constructor, so the deserialized proxy gets a new repository and
        /// earlier subscriptions are not carried over.
        /// </summary>
        protected TopologyProxy(SerializationInfo info, StreamingContext context)
            : this((ITopology) info.GetValue(TopologySerializationName, typeof (ITopology)))
        {
        }

        private void AttachTopologyChanged(EventHandler<TopologyChangedEventArgs> handler)
        {
            // Receives the wrapper's handle, not the caller's delegate.
            _topology.TopologyChanged += handler;
        }

        private void DetachTopologyChanged(EventHandler<TopologyChangedEventArgs> handler)
        {
            _topology.TopologyChanged -= handler;
        }

        #region Implementation of ITopology

        /// <summary>
        /// Notifies changes in topology management.
        /// </summary>
        public event EventHandler<TopologyChangedEventArgs> TopologyChanged
        {
            // Adding one handler twice reuses its wrapper and attaches the handle twice; each
            // removal decrements, and the wrapper is disposed when its count reaches zero.
            add { _topologyChangedRepository.Attach(value); }
            remove { _topologyChangedRepository.Detach(value); }
        }

        /// <summary>
        /// Exposes the same repository the event accessors use.
        /// </summary>
        public Utility.AppDomain.EventHandlerProxyRepository<TopologyChangedEventArgs> TopologyChangedRepository
        {
            get { return _topologyChangedRepository; }
        }

        public ITopology Topology
        {
            get { return _topology; }
        }

        /// <summary>
        /// Gets a resolved instance.
        /// </summary>
        /// <returns></returns>
        public ResolvedInstance GetResolvedInstance()
        {
            return _topology.GetResolvedInstance();
        }

        /// <summary>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to
        /// serialize the target object. 
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> to populate with data.
        /// </param>
        /// <param name="context">
        /// The destination for this serialization.
        /// </param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(TopologySerializationName, _topology);
        }

        #endregion

        #region Implementation of ITopologyUpdater

        public void UpdateEndpointPeripherals(string endpointId, System.Collections.Generic.IEnumerable<EndpointPeripheral> endpointPeripherals)
        {
            _topology.UpdateEndpointPeripherals(endpointId, endpointPeripherals);
        }

        #endregion

        #region Implementation of ITopologyResolver

        public ResolvedEndpoint ResolveEndpoint(string endpointId, string hardwareTypeName)
        {
            return _topology.ResolveEndpoint(endpointId, hardwareTypeName);
        }

        #endregion
    }
}
