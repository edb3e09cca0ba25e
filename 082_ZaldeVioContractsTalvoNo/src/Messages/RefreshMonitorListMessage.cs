/*
 * Pub-sub message carrying the state and pending order count of each monitor side; the list is
 * null until assigned, so a reader may get null.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
  [Serializable]
  public class RefreshMonitorListMessage : MessageBase
  {
	public const string DefaultTopic = "RefreshMonitorListMessage";

	public List<DraviDexSideState> DraviDexSideStates { get; set; }

	public RefreshMonitorListMessage()
	  : base("RefreshMonitorListMessage")
	{
	}
  }
}
