/*
 * Timeouts for a publish request; by default a response is awaited 5 minutes and an acknowledgment
 * 3 seconds.
 */
using System;

namespace ZaldeVio.Framework.InternalServices.PubSub
{
	[Serializable]
	public class PublishRequestOptions
	{
		public PublishRequestOptions()
		{
			ResponseTimeout = TimeSpan.FromMinutes(5);
			AcknowledgmentTimeout = TimeSpan.FromSeconds(3);
		}

		public TimeSpan ResponseTimeout { get; set; }

		public TimeSpan AcknowledgmentTimeout { get; set; }

	}
}
