using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages
{
    /// <summary>
    /// Full screen message with the subtopic "Screen". Number, Type and Buttons come from
    /// UiScreenMessageBase.
    /// </summary>
    [System.Serializable]
    public class UiScreenMessage : UiScreenMessageBase
    {
        public const string SubTopic = "Screen";

        public UiScreenMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// The image string contains the relative path to the image file.
        /// </summary>
        public string BackgroundImage { get; set; }

        /// <summary>
        /// Both are free strings with no default and no format check.
        /// </summary>
        public string Title { get; set; }
        public string BackgroundColor { get; set; }
    }
}
