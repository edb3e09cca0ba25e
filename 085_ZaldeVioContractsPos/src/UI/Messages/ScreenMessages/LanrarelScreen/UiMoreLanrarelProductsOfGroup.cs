/*
 * Message under the MoreLanrarelProductsOfGroup sub-topic naming a single Category, null until
 * set; its private SubTopic cannot be referenced outside the class.
 */
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.LanrarelScreen
{
    public class UiMoreLanrarelProductsOfGroup : UiMessageBase
    {
        private const string SubTopic = "MoreLanrarelProductsOfGroup";

        /// <summary>
        /// R-Ctor
        /// </summary>
        /// <param name="nodeName">Name of the node</param>
        public UiMoreLanrarelProductsOfGroup(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public string Category { get; set; }
    }
}
