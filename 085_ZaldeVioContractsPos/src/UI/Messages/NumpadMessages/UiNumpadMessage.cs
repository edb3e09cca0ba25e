/*
 * Numpad state message under the Numpad sub-topic, carrying visibility, display and message texts
 * and a HasValue flag.
 */
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages.NumpadMessages
{
    [System.Serializable]
    public class UiNumpadMessage : UiMessageBase
    {
        public const string SubTopic = "Numpad";

        public UiNumpadMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// Both flags default to false and both texts to null, since the constructor sets nothing.
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Gets or sets text displayed on the numpad
        /// </summary>
        public TextContainer Display { get; set; }

        public TextContainer Message { get; set; }

        public bool HasValue { get; set; }
    }
}
