/*
 * Pub-sub message carrying a grill order for one monitor side; the topic string passed to the base
 * matches DefaultTopic.
 */
using System;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
  [Serializable]
  public class DraviDexOrderMessage : MessageBase
  {
	public const string DefaultTopic = "DraviDexOrderMessage";

	public string MonitorSide;
	public DraviDexOrder Message;

	public DraviDexOrderMessage()
	  :base ("DraviDexOrderMessage")
	{
	  
	}
  }
}
