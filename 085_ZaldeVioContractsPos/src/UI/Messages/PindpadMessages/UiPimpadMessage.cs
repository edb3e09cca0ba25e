/*
 * Pinpad state message sent under the Pinpad sub-topic, carrying a number, visibility, display and
 * message texts, a HasValue flag and a background image string.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages.PindpadMessages
{
    [System.Serializable]
    public class UiPimpadMessage : UiMessageBase
    {
        public const string SubTopic = "Pinpad";

        /// <summary>
        /// The constructor sets no fields, so Number is zero, the flags are false and the texts and
        /// image are null until assigned.
        /// </summary>
        public UiPimpadMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets text displayed on the pinpad
        /// </summary>
        [DataMember]
        public TextContainer Display { get; set; }

        [DataMember]
        public TextContainer Message { get; set; }

        [DataMember]
        public bool HasValue { get; set; }

        [DataMember]
        public string BackgroundImage { get; set; }
    }
}
