/*
 * Sets up and runs an NServiceBus publisher over MSMQ. InitializePublisher builds the fluent
 * configuration, and its overload can then override transport and subscription storage settings.
 * StartBus checks the three queue names against fixed expected names, creates any queue that is
 * missing, and then creates and starts the bus, which PublishMessage and GetBus use. Because the
 * configuration and the bus are held in fields, the calls must come in that order. Starting before
 * a successful initialization, or publishing before a successful start, logs an error and returns
 * false.
 */
using System;
using System.Configuration;
using System.Messaging;
using log4net;
using log4net.Config;
using NServiceBus;
using NServiceBus.Config;
using NServiceBus.ObjectBuilder;
using NServiceBus.Unicast.Transport.Msmq;
using NServiceBus.Unicast.Subscriptions.Msmq;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    
    public class HydraInterface
    {
        #region Variables
        /// <summary>
        /// Null until InitializePublisher succeeds; StartBus refuses to run while it is null.
        /// </summary>
        private Configure configure;
        /// <summary>
        /// Set only by a successful StartBus; PublishMessage and GetBus depend on it.
        /// </summary>
        private IBus bus;
        #endregion Variables
        #region Functions      
        
        public void HydraInterFace(){
            
        }
        /// <summary>
        /// Initializes Hydra
        /// </summary>
        public bool InitializePublisher()
        {
            bool rc = true;
            // false is passed as the fallback value for the 'PurgeOnStartup' setting.
            bool purgeOnStartup = ConfigUtil.GetSettingAsBool("PurgeOnStartup", false);
            
            try
            {
                
                //Use Spring Object Builder
                configure = Configure.With()
                    .SpringBuilder()
                    .MsmqSubscriptionStorage()
                    .XmlSerializer()
                    .MsmqTransport()
                    .IsTransactional(true)
                    .PurgeOnStartup(purgeOnStartup)
                    .UnicastBus()
                    .ImpersonateSender(false);

                // Reached only if every step of the chain returned; if any step throws, configure
                // keeps its earlier value and false is returned.
                LoggerUtil.LogMessage(1300, "Hydrabus (Publisher) could be successfully initialized.");

            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5300, "Hydrabus (Publisher) could not be initialized.", ex);
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// Initializes Hydra with input parameters
        /// </summary>
        public bool InitializePublisher(String msmqTransportConfig_InputQueue, String msmqTransportConfig_ErrorQueue,
                                                            int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries,
                                                            String msmqSubscriptionStorageConfig_Queue)
        {
            // Runs the plain initialization first, then adjusts the transport and subscription
            // storage components, which are registered as singletons.
            bool rc = InitializePublisher();
            if (rc)
            {
                try
                {
                    MsmqTransport transport = configure.Configurer.ConfigureComponent<MsmqTransport>(ComponentCallModelEnum.Singleton);

                    // Each override applies only when given. A null queue name, a worker count of
                    // 0 or less, or a negative retry count leaves that property untouched; 0
                    // retries is accepted.
                    if (msmqTransportConfig_InputQueue != null)
                        transport.InputQueue = msmqTransportConfig_InputQueue;

                    if (msmqTransportConfig_ErrorQueue != null)
                        transport.ErrorQueue = msmqTransportConfig_ErrorQueue;

                    if (msmqTransportConfig_NumberOfWorkerThreads > 0)
                    {
                        transport.NumberOfWorkerThreads = msmqTransportConfig_NumberOfWorkerThreads;
                    }
                    if (msmqTransportConfig_MaxRetries >= 0)
                    {
                        transport.MaxRetries = msmqTransportConfig_MaxRetries;
                    }

                    MsmqSubscriptionStorage msmqTransportStorage = configure.Configurer.ConfigureComponent<MsmqSubscriptionStorage>(ComponentCallModelEnum.Singleton);
                    if (msmqSubscriptionStorageConfig_Queue != null)
                    {
                        msmqTransportStorage.Queue = msmqSubscriptionStorageConfig_Queue;
                    }
                     
                    LoggerUtil.LogMessage(1303, "Hydrabus (Publisher) could be successfully configured.");
                }
                catch (Exception ex)
                {
                    LoggerUtil.LogMessage(5305, "Hydrabus (Publisher) could not be configured.", ex);
                    // A configuration failure returns false even though initialization succeeded,
                    // and configure stays set.
                    return false;
                }
            }
            return rc;
        }

        /// <summary>
        /// Starts the bus - create queue if not existing and also sets Permissions
        /// </summary>
        public bool StartBus()
        {
            // Both sections must exist in the application configuration. If one is missing, the
            // as-cast gives null and reading its property throws out of this method.
            MsmqSubscriptionStorageConfig msmqSubscriptionStorageConfig = ConfigurationManager.GetSection("MsmqSubscriptionStorageConfig") as MsmqSubscriptionStorageConfig;
            MsmqTransportConfig msmqTransportConfig = ConfigurationManager.GetSection("MsmqTransportConfig") as MsmqTransportConfig;
            return StartBus(msmqTransportConfig.InputQueue, msmqTransportConfig.ErrorQueue, msmqSubscriptionStorageConfig.Queue);
        }

        /// <summary>
        /// Starts the bus - create queue if not existing and also sets Permissions
        /// </summary>
        public bool StartBus(string inputQueue, string errorQueue, string subscriptionQueue)
        {
            bool rc = false;
            if (configure == null)
            {
                LoggerUtil.LogMessage(5301, "Hydrabus is not initialized, cannot be started.");
                return rc;
            }

            // Names are compared case-insensitively against fixed expected names. Each check
            // creates its queue before the next name is checked, so a wrong later name returns
            // false after earlier queues were already created. A null name throws at ToLower.
            if (inputQueue.ToLower() == "Hydra.NP6Publisher.Input".ToLower())
            {
                CreateQueueAndSetPermissions(MsmqTransport.GetFullPathWithoutPrefix(inputQueue));
                LoggerUtil.LogMessage(0,"Input Queue = " + inputQueue);
            }
            else
            {
                LoggerUtil.LogMessage(5302, "Invalid Queue name = " + inputQueue);
                return rc;
            }
				        
		    if (errorQueue.ToLower() == "Hydra.NP6Publisher.Error".ToLower())
            {
                CreateQueueAndSetPermissions(MsmqTransport.GetFullPathWithoutPrefix(errorQueue));
                LoggerUtil.LogMessage(0,"Error Queue = " + errorQueue);
            }
            else
            {
                LoggerUtil.LogMessage(5302, "Invalid Queue name = " + errorQueue);
                return rc;
            }
				        
		    if (subscriptionQueue.ToLower()  == "Hydra.NP6Publisher.Subscriptions".ToLower())
            {
                CreateQueueAndSetPermissions(MsmqTransport.GetFullPathWithoutPrefix(subscriptionQueue));
                LoggerUtil.LogMessage(0, "Subscription Queue = " + subscriptionQueue);
            }
            else
            {
                LoggerUtil.LogMessage(5302, "Invalid Queue name = " + subscriptionQueue);
                return rc;
            }

            try
            {
                // Runs only after all three queues exist; bus stays null if creation or start
                // throws.
                bus = configure.CreateBus().Start();
                LoggerUtil.LogMessage(1301, "Hydrabus could be successfully started.");
                rc = true;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5302, "Hydrabus could not be started.", ex);

            }
            return rc;
        }

        
        /// <summary>
        /// Create Queue And Set Permissions
        /// </summary>
        public void CreateQueueAndSetPermissions(String queuePath)
        {
            // An existing queue is left as it is, including its permissions.
            if (MessageQueue.Exists(queuePath))
            {
                return;
            }
            
            // The second argument makes the queue transactional, matching the transactional
            // transport configured in InitializePublisher.
            MessageQueue.Create(queuePath, true);
            MessageQueue queue = new MessageQueue(queuePath);
            try
            {
                // Sets write access for the Everyone group, replacing any earlier entry for that
                // group.
                queue.SetPermissions("Everyone", MessageQueueAccessRights.GenericWrite, AccessControlEntryType.Set);
            }
            catch (NotImplementedException)
            {
                // Mono's System.Messaging keeps no access lists; the queue stays as created.
            }
        }
        /// <summary>
        /// Publishes the message.
        /// </summary>
        /// <returns></returns>
        public bool PublishMessage(object msg)
        {
            bool rc = false;
            if (bus == null)
            {
                LoggerUtil.LogMessage(5303, "Hydrabus is not initialized, message cannot be published.");
                return rc;
            }
            // The cast happens before the try, so an object that is not an NServiceBus.IMessage
            // throws to the caller instead of producing false.
            NServiceBus.IMessage message = (NServiceBus.IMessage)msg;
            try
            {
                // A failed publish is logged and reported as false.
                bus.Publish(message);
                rc = true;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(5304, "Hydrabus could not publish message:" + message, ex);
            }
            return rc;
        }

        /// <summary>
        /// Get Bus
        /// </summary>
        /// <returns></returns>
        public NServiceBus.IBus GetBus()
        {
            // Null until StartBus has succeeded.
            return bus;
        }
        #endregion Functions


    }
}
