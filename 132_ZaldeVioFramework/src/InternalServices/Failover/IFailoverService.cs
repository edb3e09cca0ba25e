/*
 * Declares promotion and demotion of an instance, with Promoting/Promoted and Demoting/Demoted
 * event pairs, a PromotedInstanceChanged event, the current promoted instance and a
 * manual-management switch.
 */
namespace ZaldeVio.Framework.InternalServices.Failover
{
    using System;

    public interface IFailoverService
    {
        event EventHandler<InstancePromotingEventArgs> Promoting;

        event EventHandler<InstancePromotedEventArgs> Promoted;

        event EventHandler<InstanceDemotingEventArgs> Demoting;

        event EventHandler<InstanceDemotedEventArgs> Demoted;

        event EventHandler<PromotedInstanceChangedEventArgs> PromotedInstanceChanged;

        bool IsPromoted { get; }

        bool IsManualManagementEnabled { get; }

        PromotedInstance CurrentPromotedInstance { get; }

        PromoteResponse Promote();

        DemoteResponse Demote();

        void RegisterMainInstance(string instanceName);

        /// <summary>
        /// Only enabling manual management is declared; the interface offers no call that turns it
        /// off.
        /// </summary>
        void EnableManualManagement();
    }
}
