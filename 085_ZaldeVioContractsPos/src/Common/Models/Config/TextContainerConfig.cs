/*
 * Holds a text container's style as a data contract: font, colours, two alignments and a nullable
 * MaxLength that can be left unset.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Enumerations;

namespace ZaldeVio.Contracts.Pos.Common.Models.Config
{
    [Serializable]
    [DataContract]
    public class TextContainerConfig
    {
        [DataMember]
        public Font Font { get; set; }
        [DataMember]
        public string FontColor { get; set; }
        [DataMember]
        public string BackgroundColor { get; set; }
        [DataMember]
        public VerticalAlign VerticalAlign { get; set; }
        [DataMember]
        public HorizontalAlign HorizontalAlign { get; set; }
        [DataMember]
        public int? MaxLength { get; set; }

        /// <summary>
        /// Starts with a default Font, with normal style and weight and no decoration. The
        /// alignments stay at Top and Left, their zero values, until assigned.
        /// </summary>
        public TextContainerConfig()
        {
            Font = new Font();
        }
    }
}
