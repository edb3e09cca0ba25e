/*
 * Wraps an NServiceBus unicast bus that publishes messages over MSMQ. Callers must run
 * InitializePublisher first, which builds the fluent configuration and keeps it in configure.
 * StartBus comes next: it checks the three queue names, creates any missing local queues and
 * starts the bus into the bus field. PublishMessage and GetBus only work after that. Each step
 * reports failure by logging and returning false instead of throwing, and the two fields are the
 * only state shared between the calls.
 */
using System;
using System.Configuration;
using System.Messaging;
using System.Runtime;
using Common.Logging;
using NServiceBus;
using NServiceBus.Config;
using NServiceBus.ObjectBuilder;
using NServiceBus.Unicast.Transport.Msmq;
using log4net.Repository.Hierarchy;
using log4net.Appender;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class HydraInterface
    {
        public void HydraInterFace()
        {
            //Empty
        }

        /// <summary>
        /// Holds the fluent configuration built by InitializePublisher; StartBus refuses to run
        /// while it is null.
        /// </summary>
        private Configure configure;
        /// <summary>
        /// Set only when CreateBus().Start() succeeds; PublishMessage treats null here as a bus
        /// that never started.
        /// </summary>
        private IBus bus;

        public bool InitializePublisher()
        {
            bool initialized = true;

            // Read outside the try, so a missing setting simply means false (queues are not
            // purged) rather than a failed initialization.
            bool PurgeOnStartUp = ConfigUtil.GetSettingAsBool("PurgeOnStartup", false);

            try
            {
                // Sets up the Spring object builder, subscriptions stored in an MSMQ queue, XML
                // serialization, a transactional MSMQ transport that is optionally purged at
                // startup, and a unicast bus that does not impersonate the message sender.
                configure =
                    Configure.With()
                             .SpringBuilder()
                             .MsmqSubscriptionStorage()
                             .XmlSerializer()
                             .MsmqTransport().IsTransactional(true).PurgeOnStartup(PurgeOnStartUp)
                             .UnicastBus().ImpersonateSender(false)
                             ;
                LoggerUtil.LogMessage(1300, "Hydrabus (Publisher) could be successfully initialized.");
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(5300, "Hydrabus (Publisher) could not be initialized.", e);
                initialized = false;
            }

            return initialized;
        }

        public bool InitializePublisher(string msmqTransportConfig_InputQueue, string msmqTransportConfig_ErrorQueue, int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries, string msmqSubscriptionStorageConfig_Queue)
        {
            // Builds the base configuration first; the overrides below register the transport and
            // the subscription storage as singletons, then set properties on the returned
            // instances.
            bool initialized = InitializePublisher();

            if (initialized)
            {
                try
                {
                    MsmqTransport msmqTransport = configure.Configurer.ConfigureComponent<MsmqTransport>(ComponentCallModelEnum.Singleton);

                    // An override is applied only when its value is usable: null queue names, a
                    // worker count of zero or less, and negative retry counts leave the configured
                    // values untouched. For example, -1 for MaxRetries keeps the configured value,
                    // while 0 sets it to zero.
                    if (msmqTransportConfig_InputQueue != null)
                        msmqTransport.InputQueue = msmqTransportConfig_InputQueue;
                    if (msmqTransportConfig_ErrorQueue != null)
                        msmqTransport.ErrorQueue = msmqTransportConfig_ErrorQueue;
                    if (msmqTransportConfig_NumberOfWorkerThreads > 0)
                        msmqTransport.NumberOfWorkerThreads = msmqTransportConfig_NumberOfWorkerThreads;
                    if (msmqTransportConfig_MaxRetries >= 0)
                        msmqTransport.MaxRetries = msmqTransportConfig_MaxRetries;

                    NServiceBus.Unicast.Subscriptions.Msmq.MsmqSubscriptionStorage msmqSubscriptionStorage = configure.Configurer.ConfigureComponent<NServiceBus.Unicast.Subscriptions.Msmq.MsmqSubscriptionStorage>(ComponentCallModelEnum.Singleton);
                    if (msmqSubscriptionStorageConfig_Queue != null)
                        msmqSubscriptionStorage.Queue = msmqSubscriptionStorageConfig_Queue;

                    LoggerUtil.LogMessage(1303, "Hydrabus (Publisher) could be successfully configured.");
                }
                catch (Exception e)
                {
                    LoggerUtil.LogMessage(5305, "Hydrabus (Publisher) could not be configured.", e);
                    return false;
                }
            }

            return initialized;
        }

        public bool StartBus()
        {
            // Reads the queue names from the MsmqTransportConfig and MsmqSubscriptionStorageConfig
            // sections and delegates to the three-argument overload.
            var msmqSubscriptionStorageConfig = ConfigurationManager.GetSection("MsmqSubscriptionStorageConfig") as MsmqSubscriptionStorageConfig;
            var msmqTransportConfig = ConfigurationManager.GetSection("MsmqTransportConfig") as MsmqTransportConfig;

            bool started = StartBus(msmqTransportConfig.InputQueue, msmqTransportConfig.ErrorQueue, msmqSubscriptionStorageConfig.Queue);

            return started;
        }

        public bool StartBus(string inputQueue, string errorQueue, string subscriptionQueue)
        {
            bool started = false;

            if (configure == null)
            {
                LoggerUtil.LogMessage(5301, "Hydrabus is not initialized, cannot be started.");
                return started;
            }

            // Each name is compared case-insensitively with one fixed name, so
            // "hydra.np6publisher.input" passes. Any other name logs event 5302 and returns before
            // the bus is created; queues created by earlier checks stay in place.
            if (inputQueue.ToLower() == ("Hydra.NP6Publisher.Input").ToLower())
            {
                // Queues are created before the bus starts; the error and subscription queues
                // follow the same check, create and log order.
                CreateQueueAndSetPermissions(MsmqTransport.GetFullPathWithoutPrefix(inputQueue));
                LoggerUtil.LogMessage(0, "Input Queue = "+ inputQueue);
            }
            else
            {
                LoggerUtil.LogMessage(5302, "Invalid Queue name = " + inputQueue);
                return started;
            }
          
            if (errorQueue.ToLower() == ("Hydra.NP6Publisher.Error").ToLower())
            {
                CreateQueueAndSetPermissions(MsmqTransport.GetFullPathWithoutPrefix(errorQueue));
                LoggerUtil.LogMessage(0, "Error Queue = " + errorQueue);
            }
            else
            {
                LoggerUtil.LogMessage(5302, "Invalid Queue name = " + errorQueue);
                return started;
            }
           
            if (subscriptionQueue.ToLower() == ("Hydra.NP6Publisher.Subscriptions").ToLower())
            {
                CreateQueueAndSetPermissions(MsmqTransport.GetFullPathWithoutPrefix(subscriptionQueue));
                LoggerUtil.LogMessage(0, "Subscription Queue = " + subscriptionQueue);
            }
            else
            {
                LoggerUtil.LogMessage(5302, "Invalid Queue name = " + subscriptionQueue);
                return started;
            }
           
            try
            {
                // CreateBus builds the bus from configure and Start starts it; bus is assigned
                // only if both succeed.
                bus = configure.CreateBus().Start();
                LoggerUtil.LogMessage(1301, "Hydrabus could be successfully started.");
                started = true;
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(5302, "Hydrabus could not be started.", e);
            }

            return started;
        }

        public void CreateQueueAndSetPermissions(string iq)
        {
            // An existing queue is left as it is, including its permissions; only a newly created
            // queue gets the access entry below.
            if (MessageQueue.Exists(iq))
                return;

            // The second argument makes the queue transactional, which matches the transactional
            // transport configured in InitializePublisher.
            MessageQueue.Create(iq, true);
            var queue = new MessageQueue(iq);
            // Grants the Everyone group the rights to write messages and to read the queue's
            // properties and permissions. AccessControlEntryType.Set replaces any entry that group
            // already had; receive rights are not part of this grant.
            queue.SetPermissions("Everyone", MessageQueueAccessRights.WriteMessage | MessageQueueAccessRights.GetQueueProperties | MessageQueueAccessRights.GetQueuePermissions, AccessControlEntryType.Set);
        }

        public bool PublishMessage(Object msg)
        {
            bool published = false;
            if (bus == null)
            {
                LoggerUtil.LogMessage(5303, "Hydrabus is not initialized, message cannot be published.");
                return published;
            }

            // The cast happens outside the try, so an object that is not an NServiceBus.IMessage
            // throws to the caller instead of returning false.
            var msgToBePublished = (NServiceBus.IMessage)msg;
            try
            {
                // Any exception from Publish is logged together with the message's ToString text
                // and reported as false.
                bus.Publish(msgToBePublished);
                published = true;
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(5304, "Hydrabus could not publish message:" + msgToBePublished.ToString(), e);
            }

            return published;
        }

        /// <summary>
        /// Returns null until StartBus has succeeded.
        /// </summary>
        public IBus GetBus()
        {
            return bus;

        }
    }
}
