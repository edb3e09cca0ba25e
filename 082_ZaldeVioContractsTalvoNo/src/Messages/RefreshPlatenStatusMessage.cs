/*
 * Pub-sub message carrying a side name and one refresh entry per platen, each entry being a platen
 * key with its state.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	[Serializable]
	public class RefreshPlatenStatusMessage : MessageBase
	{
		public const string DefaultTopic = "RefreshPlatenStatusMessage";

		public string SideName { get; set; }
		[Obsolete("SmartRouting will receive this message from DraviDexmonior, no longer needs to pass the proteins.")]
		public Dictionary<string, string> ProteinPlatenKeys { get; set; }

		public List<PlatenStatusRefreshState> PlatenStatusRefreshes { get; set; }

		public RefreshPlatenStatusMessage()
			: base("RefreshPlatenStatusMessage")
		{
			// The refresh list starts empty so senders can add entries directly; the obsolete
			// ProteinPlatenKeys dictionary is left null.
			PlatenStatusRefreshes = new List<PlatenStatusRefreshState>();
		}
	}
}
