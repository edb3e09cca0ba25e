/*
 * Limits for a subscription queue. The defaults are 500 queued messages, 50 failed messages and a
 * 7-day message age.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.InternalServices.PubSub
{
	[Serializable]
	[DataContract]
	public class SubscriptionOptions
	{
		private TimeSpan _maxMessageAge;

		public SubscriptionOptions()
		{
			MaxQueuedMessages = 500;
			MaxFailedMessages = 50;
			MaxMessageAge = TimeSpan.FromDays(7);
		}

		[DataMember]
		public int MaxQueuedMessages { get; set; }

		[DataMember]
		public int MaxFailedMessages { get; set; }

		[DataMember]
		public TimeSpan MaxMessageAge
		{
			get { return _maxMessageAge; }
			set
			{
				_maxMessageAge = value;
				// The subscription age is 1.2 × the message age, for example 7 days gives 8.4
				// days. It is recomputed on every set, including when a deserializer assigns the
				// property.
				MaxSubscriptionAge = TimeSpan.FromTicks(Convert.ToInt64(value.Ticks*1.2)); 
			}
		}

		[IgnoreDataMember]
		public TimeSpan MaxSubscriptionAge { get; private set; }
	}
}
