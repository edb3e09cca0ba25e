/*
 * Describes a screen button as a data contract. It holds the text, font, and font and background
 * colours and images for both the normal and the clicked state, plus focused and pressed flags.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Models
{
    [Serializable]
    [DataContract]
    public class Button
    {
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public Font Font { get; set; }
        [DataMember]
        public string FontColor { get; set; }
        [DataMember]
        public string FontColorClicked { get; set; }
        [DataMember]
        public string BgColor { get; set; }
        [DataMember]
        public string BgColorClicked { get; set; }
        [DataMember]
        public string Image { get; set; }
        [DataMember]
        public string ImageClicked { get; set; }
        [DataMember]
        public bool IsFocused { get; set; }
        [DataMember]
        public bool Pressed { get; set; }

        /// <summary>
        /// Creates a Font so callers can set its size or family without a null check. Data contract
        /// deserialization does not run constructors, so a received Button's Font depends on the
        /// serialized data.
        /// </summary>
        public Button()
        {
            Font = new Font();
        }

    }
}
