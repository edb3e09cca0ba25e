/*
 * Payload-free pub/sub message: its only content is the inherited Topic, which the constructor
 * sets to DefaultTopic.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Framework.InternalServices.DataPurge
{
	[Serializable]
	public class DataPurgeMessage : MessageBase
	{
		public DataPurgeMessage() : base(DefaultTopic)
		{

		}

		public static readonly string DefaultTopic = "DataPurge";
	}
}
