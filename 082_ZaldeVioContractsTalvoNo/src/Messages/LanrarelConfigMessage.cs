using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	/// <summary>
	/// Tells listeners whether to reload LANRAREL configuration.
	/// </summary>
	[Serializable]
	public class LanrarelConfigMessage : MessageBase
	{
		public const string DefaultTopic = "LanrarelConfigMessage";
		public bool RefreshConfig;

		public LanrarelConfigMessage()
			: base("LanrarelConfigMessage")
		{

		}
	}
}
