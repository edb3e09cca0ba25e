/*
 * Pub/sub message type that carries an order key and a custom data bag under a fixed topic.
 */
using System;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
	[Serializable]
	public class ProcessedOrderUpdatedMessage : MessageBase
	{
		public const string DefaultTopic = "ProcessedOrderUpdatedMessage";
		public CustomData CustomData { get; private set; } 
		public string Orderkey;

		/// <summary>
		/// The base topic literal matches DefaultTopic, so change both together.
		/// </summary>
		public ProcessedOrderUpdatedMessage() : base("ProcessedOrderUpdatedMessage")
		{
			CustomData = new CustomData();
		}
	}
}
