/*
 * Pub-sub message carrying enable or disable requests for monitor sides; the constructor sets only
 * the topic, so the update list is null until assigned.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
  [Serializable]
  public class UpdateMonitorListMessage : MessageBase
  {
	public const string DefaultTopic = "UpdateMonitorListMessage";

	public List<DraviDexSideUpdate> DraviDexSideUpdates { get; set; }

	public UpdateMonitorListMessage()
	  : base("UpdateMonitorListMessage")
	{
	}
  }
}
