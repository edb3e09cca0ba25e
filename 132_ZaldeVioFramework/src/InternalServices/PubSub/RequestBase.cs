/*
 * Base for request messages: a topic plus an Api string naming the requested call.
 */
using System;

namespace ZaldeVio.Framework.InternalServices.PubSub
{
	[Serializable]
	public abstract class RequestBase : MessageBase
	{
		protected RequestBase(string topic, string api) : base(topic)
		{
			Api = api;
		}

		public string Api { get; set; }
	}
}
