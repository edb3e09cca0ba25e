using System;
using System.Drawing;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Models
{
    /// <summary>
    /// Text container class
    /// </summary>
    [Serializable]
    [DataContract]
    public class TextContainer
    {
        private string _value;

        /// <summary>
        /// Constructor
        /// </summary>
        public TextContainer()
        {
            // DataContractSerializer does not run constructors, so deserialized instances take
            // Type from the data rather than this default.
            Type = TextContainerType.Text;
        }

        /// <summary>
        /// Text value setter
        /// </summary>
        [DataMember]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // A value longer than MaxLength is dropped without error and the previous value
                // stays, so MaxLength must be set before Value. With MaxLength 5, "ABCDE" is
                // stored but "ABCDEF" is ignored. Null always passes, and a negative limit rejects
                // every non-null string.
                if (!MaxLength.HasValue || value == null || value.Length <= MaxLength.GetValueOrDefault())
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Container type differentiator
        /// </summary>
        [DataMember]
        public TextContainerType Type { get; set; }
        /// <summary>
        /// Maximum length of the value
        /// </summary>
        [DataMember]
        public int? MaxLength { get; set; }
        /// <summary>
        /// Formatting instructions
        /// </summary>
        [DataMember]
        public string Format { get; set; }
        /// <summary>
        /// Decimal places relevant to numeric formatting
        /// </summary>
        [DataMember]
        public int? DecimalPlaces { get; set; }
        /// <summary>
        /// Require a specific font to be used
        /// </summary>
        [DataMember]
        public Font Font { get; set; }
        /// <summary>
        /// Font color
        /// </summary>
        [DataMember]
        public String FontColor { get; set; }
        /// <summary>
        /// Background color
        /// </summary>
        [DataMember]
        public String BackgroundColor { get; set; }
        /// <summary>
        /// Vertical alignment
        /// </summary>
        [DataMember]
        public VerticalAlign? VerticalAlign { get; set; }
        /// <summary>
        /// Horizontal alignment
        /// </summary>
        [DataMember]
        public HorizontalAlign? HorizontalAlign { get; set; }
    }

}
