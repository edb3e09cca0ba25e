/*
 * Pub-sub message carrying a list of LANRAREL orders; the constructor does not create the list, so
 * it stays null until assigned.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	[Serializable]
	public class LanrarelAlertCellMessage : MessageBase
	{
		public const string DefaultTopic = "LanrarelAlertCellMessage";
		public IList<LanrarelOrder> LanrarelOrders;

		public LanrarelAlertCellMessage()
			: base("LanrarelAlertCellMessage")
		{

		}
	}
}
