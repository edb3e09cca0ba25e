/*
 * Common base for the plugin's UI messages. All of them publish on one topic and are told apart by
 * SubTopic and NodeName.
 */
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public abstract class LanrarelMessageBase: MessageBase
    {
        public const string DefaultTopic = "GalleDorUiMessages";

        public string NodeName;
		public string SubTopic;

        protected LanrarelMessageBase(string nodeName, string subTopic) : base(DefaultTopic)
        {
            NodeName = nodeName;
			SubTopic = subTopic;
        }

    }
}
