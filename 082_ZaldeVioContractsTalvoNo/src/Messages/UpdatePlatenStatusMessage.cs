using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	/// <summary>
	/// This was sent by GalleDor to TalvoNo.SmartRouting. It was used for the communication about if the grill status was changed.
	/// We can't count on this comunication since if SmartRouting is down the settings will never be changed afterwards.
	/// </summary>
	[Obsolete("SmartRouting will no longer receive this from GalleDor.")]
	[Serializable]
	public class UpdatePlatenStatusMessage : MessageBase
	{
		/// <summary>
		/// Kept so old senders still deserialize; the summary above explains why it is no longer
		/// relied on.
		/// </summary>
		public const string DefaultTopic = "UpdatePlatenStatusMessage";

		public string SideName { get; set; }
		public List<PlatenStatusUpdateState> PlatenStatusUpdates { get; set; }

		public UpdatePlatenStatusMessage()
			: base("UpdatePlatenStatusMessage")
		{
			PlatenStatusUpdates = new List<PlatenStatusUpdateState>();
		}
	}
}
