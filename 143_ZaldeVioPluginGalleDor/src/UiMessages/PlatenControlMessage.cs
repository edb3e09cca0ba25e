/*
 * Sends per-platen status rows under the "PlatenControl" sub-topic. The sequence is stored as
 * given and not enumerated here, so a lazy source is evaluated only when it is read.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Plugin.GalleDor.Model;
using UiModel = ZaldeVio.Plugin.GalleDor.UiMessages.Model;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
	public class PlatenControlMessage: LanrarelMessageBase
	{
		public const string PlatenControlSubTopic = "PlatenControl";
		public IEnumerable<UiModel.PlatenDataModel> PlatenData { get; set; }

		public PlatenControlMessage(string nodeName, IEnumerable<UiModel.PlatenDataModel> platenData)
			: base(nodeName, PlatenControlSubTopic)
		{
			PlatenData = platenData;
		}
	}
}
