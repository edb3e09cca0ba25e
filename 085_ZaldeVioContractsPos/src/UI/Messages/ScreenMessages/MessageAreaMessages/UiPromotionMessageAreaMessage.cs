using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.MessageAreaMessages
{
    /// <summary>
    /// Message area for promotions. Type chooses how the area looks and behaves.
    /// </summary>
    public class UiPromotionMessageAreaMessage : UiMessageBase
    {
        public const string SubTopic = "PromotionMessageArea";

        public UiPromotionMessageAreaMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
            // Message is created empty so it is never null by default. Info is not created, so it
            // stays null.
            Message = new TextContainer();
        }

        public bool Visible { get; set; }
        /// <summary>
        /// Gets or sets the message text content
        /// </summary>
        /// <remarks>Subject to the format rules of the target UI display device</remarks>
        public TextContainer Message { get; set; }

        /// <summary>
        /// Stays null unless set.
        /// </summary>
        public TextContainer Info { get; set; }
        /// <summary>
        /// Gets or sets the message type
        /// </summary>
        /// <remarks>The message type determines the color and behavior of the area</remarks>
        public PromotionMessageAreaType Type { get; set; }
    }
}
