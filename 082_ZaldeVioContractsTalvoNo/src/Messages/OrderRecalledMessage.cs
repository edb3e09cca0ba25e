/*
 * Pub-sub message that identifies an order by key, POS source and major/minor numbers for one
 * monitor side, along with its pod types; the constructor sets only the topic.
 */
using System;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	[Serializable]
	public class OrderRecalledMessage : MessageBase
	{
		public const string DefaultTopic = "OrderRecalledMessage";
		public string Orderkey;
		public string PosSource;
		public int Major;
		public int Minor;
		public string MonitorSide;

		public PodType PodType;
		public PodType RemPodType;
		public OrderRecalledMessage()
			: base("OrderRecalledMessage")
		{

		}
	}
}
