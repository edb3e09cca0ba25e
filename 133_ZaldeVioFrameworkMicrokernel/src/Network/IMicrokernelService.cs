/*
 * Declares the microkernel's service contract. Only the members marked OperationContract can be
 * called by other instances over WCF. The events, channel open and close, remote ping and demote,
 * announcing and subscription refresh are used in-process only. OpenCommunicationChannel returns
 * this same interface, so remote calls go through the operation members. Such a channel is
 * released with CloseCommunicationChannel.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.InternalServices.Failover;

namespace ZaldeVio.Framework.Microkernel.Network
{
    [ServiceContract]
    public interface IMicrokernelService
    {
        event Action<RemoteInstance> RemoteInstanceModified;
        event Action<string, PluginInstance> FailoverReplicationRequested;
        RemoteInstance GetInstanceByUri(string uri);

        [OperationContract]
        IEnumerable<RemoteInstance> GetKnownInstances();

        [OperationContract]
        void PublishMessage(string jsonMessage);

        void RequestFailoverReplication(string instanceName, PluginInstance pluginInstance = null);

        IMicrokernelService OpenCommunicationChannel(RemoteInstance remoteInstance);
        void CloseCommunicationChannel(IMicrokernelService channel);
        void RegisterRemoteInstance(RemoteInstance remoteInstance);
        Uri GetMicrokernelUrl(string host, int? port = null);

        [OperationContract]
        PromoteResponse Promote();

        [OperationContract]
        DemoteResponse Demote();

        DemoteResponse DemoteRemoteInstance(RemoteInstance remoteInstance);

        [OperationContract]
        bool Ping();
        bool PingRemoteInstance(RemoteInstance remoteInstance);
        Task AnnounceAsync();
        void RefreshSubscriptions(string remoteInstanceName);

        /// <summary>
        /// WebGet also lets GetProductInformation be reached with a plain HTTP GET when the host
        /// uses a web binding.
        /// </summary>
        [WebGet]
        [OperationContract]
        ProductInformation GetProductInformation();

        [OperationContract]
        void Restart();

        [OperationContract]
        void Stop();

        [OperationContract]
        void AllowProductTestsServiceMock(Guid pluginId);
    }
}
