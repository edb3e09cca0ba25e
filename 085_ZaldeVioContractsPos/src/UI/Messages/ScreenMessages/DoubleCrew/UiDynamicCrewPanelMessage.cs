using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew
{
    /// <summary>
    /// Dynamic crew panel holding one message and one button.
    /// </summary>
    public class UiDynamicCrewPanelMessage : UiMessageBase
    {

        public const string SubTopic = "DynamicCrewPanel";

        public UiDynamicCrewPanelMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
            // Both are created in the constructor, so neither is null by default.
            Message =  new TextContainer();
            Button =  new Button();
        }

        /// <summary>
        /// String which has to be displayed
        /// </summary>
        public TextContainer Message { get; set; }

        /// <summary>
        /// Button on the screen
        /// </summary>
        public Button Button { get; set; }
    }
}
