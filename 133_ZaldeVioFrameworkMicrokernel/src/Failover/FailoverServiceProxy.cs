using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework.InternalServices.Failover;
using ZaldeVio.Framework.Microkernel.Utility.AppDomain;

namespace ZaldeVio.Framework.Microkernel.Failover
{
    /// <summary>
    /// What a plugin gets for <see cref="IFailoverService"/>: the calls go to the failover
    /// manager, and the event handlers go through repositories of remotable wrappers, as
    /// TopologyProxy does. When serialized, only the inner service is carried.
    /// </summary>
    [Serializable]
    public class FailoverServiceProxy : IFailoverService, ISerializable
    {
        private const string ServiceSerializationName = "FailoverService";

        private readonly IFailoverService _service;
        private readonly EventHandlerProxyRepository<InstancePromotingEventArgs> _promoting;
        private readonly EventHandlerProxyRepository<InstancePromotedEventArgs> _promoted;
        private readonly EventHandlerProxyRepository<InstanceDemotingEventArgs> _demoting;
        private readonly EventHandlerProxyRepository<InstanceDemotedEventArgs> _demoted;
        private readonly EventHandlerProxyRepository<PromotedInstanceChangedEventArgs> _promotedInstanceChanged;

        public FailoverServiceProxy(IFailoverService service)
        {
            _service = service;
            _promoting = new EventHandlerProxyRepository<InstancePromotingEventArgs>(h => _service.Promoting += h, h => _service.Promoting -= h);
            _promoted = new EventHandlerProxyRepository<InstancePromotedEventArgs>(h => _service.Promoted += h, h => _service.Promoted -= h);
            _demoting = new EventHandlerProxyRepository<InstanceDemotingEventArgs>(h => _service.Demoting += h, h => _service.Demoting -= h);
            _demoted = new EventHandlerProxyRepository<InstanceDemotedEventArgs>(h => _service.Demoted += h, h => _service.Demoted -= h);
            _promotedInstanceChanged = new EventHandlerProxyRepository<PromotedInstanceChangedEventArgs>(h => _service.PromotedInstanceChanged += h, h => _service.PromotedInstanceChanged -= h);
        }

        protected FailoverServiceProxy(SerializationInfo info, StreamingContext context)
            : this((IFailoverService)info.GetValue(ServiceSerializationName, typeof(IFailoverService)))
        {
        }

        public event EventHandler<InstancePromotingEventArgs> Promoting
        {
            add { _promoting.Attach(value); }
            remove { _promoting.Detach(value); }
        }

        public event EventHandler<InstancePromotedEventArgs> Promoted
        {
            add { _promoted.Attach(value); }
            remove { _promoted.Detach(value); }
        }

        public event EventHandler<InstanceDemotingEventArgs> Demoting
        {
            add { _demoting.Attach(value); }
            remove { _demoting.Detach(value); }
        }

        public event EventHandler<InstanceDemotedEventArgs> Demoted
        {
            add { _demoted.Attach(value); }
            remove { _demoted.Detach(value); }
        }

        public event EventHandler<PromotedInstanceChangedEventArgs> PromotedInstanceChanged
        {
            add { _promotedInstanceChanged.Attach(value); }
            remove { _promotedInstanceChanged.Detach(value); }
        }

        public bool IsPromoted => _service.IsPromoted;

        public bool IsManualManagementEnabled => _service.IsManualManagementEnabled;

        public PromotedInstance CurrentPromotedInstance => _service.CurrentPromotedInstance;

        public PromoteResponse Promote() => _service.Promote();

        public DemoteResponse Demote() => _service.Demote();

        public void RegisterMainInstance(string instanceName) => _service.RegisterMainInstance(instanceName);

        public void EnableManualManagement() => _service.EnableManualManagement();

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ServiceSerializationName, _service);
        }
    }
}
