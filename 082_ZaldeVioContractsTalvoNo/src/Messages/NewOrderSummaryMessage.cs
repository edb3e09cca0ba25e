/*
 * Pub-sub summary of a new order for one monitor side, including its proteins; the constructor
 * only sets the topic, so the protein list is null and both start times are DateTime.MinValue
 * until assigned.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
  [Serializable]
  public class NewOrderSummaryMessage : MessageBase
  {
	public const string DefaultTopic = "NewOrderSummaryMessage";
	public string Orderkey;
	public string PosSource;
	public int Major;
	public int Minor;
	public string MonitorSide;

	public PodType PodType;
	public PodType RemPodType;
	public DateTime ProductionOrderStart;
	public DateTime LanrarelOrderStartTime;

	public List<ProteinInfo> ProteinList;

	public NewOrderSummaryMessage()
	  : base("NewOrderSummaryMessage")
	{
	  
	}
  }
}
