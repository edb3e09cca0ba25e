/*
 * Pub-sub message carrying an order key and monitor side, published under a topic string identical
 * to DefaultTopic.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	[Serializable]
	public class LanrarelGlobalServeOrderMessage : MessageBase
	{
		public const string DefaultTopic = "LanrarelGlobalServeOrderMessage";

		public string OrderKey { get; set; }
		public string MonitorSide { get; set; }

		public LanrarelGlobalServeOrderMessage()
			: base("LanrarelGlobalServeOrderMessage")
		{
		}
	}
}
