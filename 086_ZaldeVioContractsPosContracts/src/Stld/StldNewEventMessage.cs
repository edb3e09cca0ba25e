/*
 * Pub/sub message on the "STLD New Event" topic. It carries one event's business date, POS id,
 * event text, event type and sequence number.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Stld
{
	public class StldNewEventMessage : MessageBase
	{
		public static readonly string DefaultTopic = "STLD New Event";

		public DateTime BusinessDate { get; set; }
		public string PosId { get; set; }
		public string Event { get; set; }
		public string EventType { get; set; }
		public int Sequence { get; set; }

		public StldNewEventMessage()
			: base(DefaultTopic)
		{}
	}
}
