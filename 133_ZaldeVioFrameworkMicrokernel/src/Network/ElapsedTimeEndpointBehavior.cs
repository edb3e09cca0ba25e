/*
 * Adds a client-side message inspector that times each request, but only when the system property
 * MeasureCommunicationElapsedTime reads as true. The behavior is exported through MEF and gets its
 * logger, system properties and message factory by import. The validation, binding and dispatch
 * hooks do nothing.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Network
{
    [Serializable]
	[Export(typeof(IEndpointBehavior))]
	public class ElapsedTimeEndpointBehavior : IEndpointBehavior
	{
		private const String SystemPropertyName = "MeasureCommunicationElapsedTime";

		public ElapsedTimeEndpointBehavior()
		{
			// Starts with a no-op logger, so an instance built without composition can still log.
			Logger = EmptyLogger.Instance;
		}

		[Import]
		public ILogger Logger { get; set; }

        [Import]
		public ISystemProperties SystemProperties { get; set; }

        [Import]
		public IInspectorMessageBaseFactory InspectorMessageBaseFactory { get; set; }

        public void Validate(ServiceEndpoint endpoint)
		{
		}

		public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
		{
		}

		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
		}

		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
			Boolean measureCommunicationElapsedTime;
			// A missing, unparsable or false value skips the inspector. For example, "true" or
			// "True" enables it, but "1" does not.
			if (!Boolean.TryParse(SystemProperties.Get(SystemPropertyName), out measureCommunicationElapsedTime) || !measureCommunicationElapsedTime)
				return;
			clientRuntime.MessageInspectors.Add(new ElapsedTimeInspector(Logger, InspectorMessageBaseFactory));
		}
	}
}
