using System.Collections.Generic;
using System.Threading.Tasks;
using ZaldeVio.Framework.InternalServices.Failover;
using ZaldeVio.Framework.Microkernel.Network;

namespace ZaldeVio.Framework.Microkernel.Failover
{
    /// <summary>
    /// Controls whether the local instance runs as main or failover and coordinates promotion and
    /// demotion with related instances. FailoverForInstance is empty when this instance is not a
    /// failover. RegisterFailoverInstance also updates an instance that is already known. Promotion
    /// is asynchronous and returns a PromoteResponse; demotion completes synchronously.
    /// HasRelationship reports whether an instance is known, by object or by name.
    /// </summary>
    public interface IFailoverManager
    {
        /// <summary>
        /// Gets the name of the instance we failover for.
        /// This is an optional value which is an empty string when this instance is not running as a failover instance.
        /// </summary>
        string FailoverForInstance { get; }

        /// <summary>
        /// Gets a value indicating whether the local instance is a failover.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a failover; otherwise, <c>false</c>.
        /// </value>
        bool IsLocalInstanceFailover { get; }

        /// <summary>
        /// Gets the status of the local instance.
        /// </summary>
        LocalInstanceFailoverStatus Status { get; }

        /// <summary>
        /// Gets a value indicating whether the failover manager has the manual management enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the failover manager has the manual management enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsManualManagementEnabled { get; }

        /// <summary>
        /// Gets the instances.
        /// </summary>
        IEnumerable<FailoverInstance> GetInstances();

        /// <summary>
        /// Registers the failover instance.
        /// <b>Please note:</b> This method is also used to update the instance information.
        /// </summary>
        /// <param name="instance">The instance.</param>
        void RegisterFailoverInstance(RemoteInstance instance);

        /// <summary>
        /// Sets the name of the main instance name.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        void RegisterMainInstanceName(string instanceName);

        /// <summary>
        /// Promotes this instance.
        /// </summary>
        /// <returns>The response</returns>
        Task<PromoteResponse> PromoteLocalInstanceAsync();

        /// <summary>
        /// Demotes this instance.
        /// </summary>
        /// <returns>The response</returns>
        DemoteResponse DemoteLocalInstance();

        /// <summary>
        /// Verifies the startup.
        /// </summary>
        void VerifyStartup();

        /// <summary>
        /// Checks whether the instance is known by the failover manager.
        /// </summary>
        /// <param name="instance">The remote instance</param>
        /// <returns>true if exists</returns>
        bool HasRelationship(RemoteInstance instance);

        /// <summary>
        /// Checks whether the instance is known by the failover manager.
        /// </summary>
        /// <param name="instanceName">The remote instance name</param>
        /// <returns>true if exists</returns>
        bool HasRelationship(string instanceName);

        /// <summary>
        /// Promotes or demotes plugin instances.
        /// </summary>
        void PromoteOrDemotePlugins();
    }
}
