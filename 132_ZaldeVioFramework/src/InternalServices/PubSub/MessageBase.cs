/*
 * Base class for pub/sub messages; the parameterless constructor leaves Topic null.
 */
using System;

namespace ZaldeVio.Framework.InternalServices.PubSub
{
	[Serializable]
	public abstract class MessageBase
	{
		public string Topic { get; set; }

		protected MessageBase()
		{

		}

		protected MessageBase(string topic)
		{
			Topic = topic;
		}
	}
}
