/*
 * Carries an order key, a protein key, an action type, monitor sides and a status on its own
 * "MonitorSideOrderPanel" topic, with no node name or sub-topic. The caller sets the fields.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
	[Serializable]
	public class MonitorSideOrderPanelMessage : MessageBase
	{
		public string OrderKey;
		public string ProteinKey;
		public string ActionType;
		public string MonitorSide;
		public string MonitorSideOrigin;
		public ProteinStatus Status;

		public const string DefaultTopic = "MonitorSideOrderPanel";

		public MonitorSideOrderPanelMessage()
			: base(DefaultTopic)
		{
		}
	}
}
