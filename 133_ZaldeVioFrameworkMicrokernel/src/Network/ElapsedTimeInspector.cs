/*
 * Times each client request and logs its HTTP method, destination and elapsed milliseconds.
 * BeforeSendRequest returns the state object, and WCF hands it back to AfterReceiveReply as the
 * correlation state. That state carries the running stopwatch between the two calls.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Network
{
	public class ElapsedTimeInspector : IClientMessageInspector
	{
		public ElapsedTimeInspector(ILogger logger, IInspectorMessageBaseFactory inspectorMessageBaseFactory)
		{
			Logger = logger;
			InspectorMessageBaseFactory = inspectorMessageBaseFactory;
		}

		public ILogger Logger { get; }
		public IInspectorMessageBaseFactory InspectorMessageBaseFactory { get; }

		public Object BeforeSendRequest(ref Message request, IClientChannel channel)
		{
			// The destination and method are read before the stopwatch starts, so reading them is
			// not counted in the measured time.
			return new ElapsedTimeState(InspectorMessageBaseFactory.CreateNew(request));
		}

		public void AfterReceiveReply(ref Message reply, Object correlationState)
		{
		    var state = correlationState as ElapsedTimeState;
			// Any other correlation state, including null, is ignored and nothing is logged.
			if (state == null)
				return;

			// Stopping here means the logged time spans from just before sending to the arrival of
			// the reply.
			state.Stopwatch.Stop();
			Logger.WriteDebug(string.Format("HTTP Request [{0}] to [{1}] took [{2}ms].", state.HttpMethod, state.Destination, state.Stopwatch.ElapsedMilliseconds));
		}

		public class ElapsedTimeState
		{
			public ElapsedTimeState(IInspectorMessageBase inspectorMessageBase)
			{
				Destination = inspectorMessageBase.GetDestination();
				HttpMethod = inspectorMessageBase.GetHttpMethod();
				Stopwatch = Stopwatch.StartNew();
			}

			public Uri Destination { get; }
			public String HttpMethod { get; }
			public Stopwatch Stopwatch { get; }
		}
	}
}
