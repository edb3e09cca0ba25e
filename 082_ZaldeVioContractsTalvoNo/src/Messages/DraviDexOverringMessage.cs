/*
 * Pub-sub message naming an order key and monitor side, built on the same topic string as
 * DefaultTopic.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
  [Serializable]
  public class DraviDexOverringMessage : MessageBase
  {
	public const string DefaultTopic = "DraviDexOverringMessage";
	public string MonitorSide;
	public string OrderKey;

	public DraviDexOverringMessage()
	  : base("DraviDexOverringMessage")
	{
	  
	}
  }
}
