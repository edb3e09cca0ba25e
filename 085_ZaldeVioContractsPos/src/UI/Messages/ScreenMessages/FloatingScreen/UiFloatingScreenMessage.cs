using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.FloatingScreen
{
    /// <summary>
    /// Floating screen message, built on the screen base so it carries Number, Type and Buttons.
    /// </summary>
    [System.Serializable]
    public class UiFloatingScreenMessage : UiScreenMessageBase
    {
        public const string SubTopic = "FloatingScreen";

        public UiFloatingScreenMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// Boolean to represent the 'state' of the floating screen.
        /// State 'open' represent if toggle button is '>' (thereby the floating screen is open)
        /// State 'closed' represent if toggle button is ''  (thereby the floating screen is closed)
        /// </summary>
        public bool Visible { get; set; }
    }
}
