/*
 * Carries font settings as a data contract: size and family as free strings, and style, weight and
 * decoration as enums.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Enumerations;

namespace ZaldeVio.Contracts.Pos.Common.Models
{
    [Serializable]
    [DataContract]
    public class Font
    {
        [DataMember]
        public string Size { get; set; }
        [DataMember]
        public FontStyle Style { get; set; }
        [DataMember]
        public FontWeight Weight { get; set; }
        [DataMember]
        public string Family { get; set; }
        [DataMember]
        public FontDecoration Decoration { get; set; }

        /// <summary>
        /// Sets the three enums explicitly to their zero members, matching the field defaults. Size
        /// and Family stay null until assigned.
        /// </summary>
        public Font()
        {
            Style = FontStyle.Normal;
            Weight = FontWeight.Normal;
            Decoration = FontDecoration.None;
        }
        
    }
}
