/*
 * Logs WCF dispatch errors at debug level. When applied to an endpoint, the behaviour registers
 * itself as an error handler on the channel dispatcher, so HandleError is called for failures
 * there.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Network
{
    [Serializable]
    [Export(typeof(IEndpointBehavior))]
    internal class LogErrorsBehavior : IErrorHandler, IEndpointBehavior
    {
        [Import]
        internal ILogger Logger { get; set; }

        public LogErrorsBehavior()
        {
            // Logger holds EmptyLogger.Instance until the import supplies a logger, so HandleError
            // always has a logger to call.
            Logger = EmptyLogger.Instance;
        }

        public bool HandleError(Exception error)
        {
            Logger.WriteDebug("WCF exception - {0}: {1}".Fmt(error.GetType().FullName, error.Message));
            // Returning false tells WCF the error is not fully handled, so its default error
            // handling still runs.
            return false;
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
        }

        /// <summary>
        /// The fault is left unchanged, so WCF builds its usual fault reply.
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
