using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.MessageAreaMessages
{
    /// <summary>
    /// Message area for sale messages, with a title, a text, an alert flag and a background colour.
    /// </summary>
    public class UiSaleMessageAreaMessage : UiMessageBase
    {
        public const string SubTopic = "SaleMessageArea";

        public UiSaleMessageAreaMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
            // Title and Message start as empty containers, so neither is null by default.
            Title = new TextContainer();
            Message = new TextContainer();
        }

        public bool Visible { get; set; }
        public bool IsAlert { get; set; }
        /// <summary>
        /// A free string with no format check.
        /// </summary>
        public string BackgroundColor { get; set; }
        /// <summary>
        /// Gets or sets the title text.
        /// </summary>
        public TextContainer Title { get; set; }
        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        public TextContainer Message { get; set; }
    }
}
