/*
 * Sends the caller's list of DraviDex side states under the "MonitorControl" sub-topic. The
 * message is marked Serializable.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
	[Serializable]
	public class MonitorControlMessage: LanrarelMessageBase
	{
		public const string MonitorControlSubTopic = "MonitorControl";
		public List<DraviDexSideData> DraviDexSideStates { get; set; }

		public MonitorControlMessage(string nodeName, List<DraviDexSideData> draviDexSideStates)
			: base(nodeName, MonitorControlSubTopic)
		{
			DraviDexSideStates = draviDexSideStates;
		}
	}
}
