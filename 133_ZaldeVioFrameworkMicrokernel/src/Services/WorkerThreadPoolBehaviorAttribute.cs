using System;
using System.Linq;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel.Services
{
    /// <summary>
    /// A behavior attribute to force WCF to run service requests from a service contract implementation
    /// in a worker thread pool thread.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal class WorkerThreadPoolBehaviorAttribute : Attribute, IContractBehavior
    {
        private static readonly WorkerThreadPoolSynchronizer Synchronizer = new WorkerThreadPoolSynchronizer();

        void IContractBehavior.AddBindingParameters(
            ContractDescription contractDescription,
            ServiceEndpoint endpoint,
            System.ServiceModel.Channels.BindingParameterCollection bindingParameters) { }

        void IContractBehavior.ApplyClientBehavior(
            ContractDescription contractDescription, 
            ServiceEndpoint endpoint, 
            ClientRuntime clientRuntime) { }

        /// <summary>
        /// Contract behavior implementation to force the worker thread pool synchronizer 
        /// onto WCF requests.
        /// </summary>
        void IContractBehavior.ApplyDispatchBehavior(
            ContractDescription contractDescription, 
            ServiceEndpoint endpoint, 
            DispatchRuntime dispatchRuntime) 
        {
            // Every request dispatched for this contract runs through the shared synchronizer.
            dispatchRuntime.SynchronizationContext = Synchronizer;
        }

        void IContractBehavior.Validate(
            ContractDescription contractDescription, 
            ServiceEndpoint endpoint)  { }

        /// <summary>
        /// A synchronization context used to force WCF operations being executed in a separate 
        /// thread.
        /// </summary>
        internal class WorkerThreadPoolSynchronizer : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                // Post hands the work to a thread pool worker, so WCF dispatch does not run the
                // operation on the thread that received the message.
                ThreadPool.QueueUserWorkItem(d.Invoke, state);
            }
            
            public override void Send(SendOrPostCallback d, object state)
            {
                // Send runs the callback right away on the calling thread, as synchronous Send
                // requires.
                d.Invoke(state);
            }
        }
    }
}
