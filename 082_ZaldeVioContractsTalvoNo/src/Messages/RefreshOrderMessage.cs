/*
 * Pub-sub message naming an order and a store area; despite the class name, DefaultTopic and the
 * base topic are "RefreshProductionOrder".
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
  [Serializable]
  public class RefreshOrderMessage : MessageBase
  {
	public const string DefaultTopic = "RefreshProductionOrder";

	public string OrderKey { get; set; }

	public string StoreArea { get; set; }

	public RefreshOrderMessage()
	  : base("RefreshProductionOrder")
	{
	}
  }
}
