using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Models;
using Action = ZaldeVio.Contracts.ScreenDb.Model.Action;
using Language = ZaldeVio.Contracts.ScreenDb.Model.Language;

namespace ZaldeVio.Contracts.Pos.Models.Screens {
    /// <summary>
    /// Properties for modifying a <see cref="ScreenButton"/>.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScreenButtonProperties {
        /// <summary>
        /// Constructs a new instance of <see cref="ScreenButtonProperties"/>.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if <paramref name="number" /> is smaller than or equal 0 and <paramref name="productCode" /> is empty.</exception>
        /// <param name="number">Button number.</param>
        /// <param name="productCode">Button product code.</param>
        public ScreenButtonProperties(int number, string productCode = "") {
            // This throws only when both identifiers are missing. (5) and (0, "A1") are accepted,
            // while (0) and (0, " ") are not, so a button addressed by product code may carry a
            // non-positive number. DataContractSerializer skips this constructor, so the check
            // does not apply to deserialized instances.
            if (number <= 0 && string.IsNullOrWhiteSpace(productCode)) {
                throw new ArgumentException("The number must be higher then 0.", nameof(number));
            }
            Number = number;
            // When number is positive, productCode is stored as given, so it may be null or
            // whitespace.
            ProductCode = productCode;

            // Explicitly instantiate to empty collections
            Actions = new HashSet<Action>();
            // Actions and Languages are the only Optional members given a value here, and the
            // others keep their default Optional value. ColSpan and RowSpan are plain ints, so
            // they start at 0 and cannot be marked as unset.
            Languages = new HashSet<Language>();
        }

        /// <summary>
        /// Button number.
        /// </summary>
        [DataMember]
        public int Number { get; set; }

        /// <summary>
        /// Button product code.
        /// </summary>
        [DataMember]
        public string ProductCode { get; set; }

        /// <summary>
        /// Whether the button is visible or not.
        /// </summary>
        [DataMember]
        public Optional<bool> Visible { get; set; }

        /// <summary>
        /// Button text.
        /// </summary>
        [DataMember]
        public Optional<string> Text { get; set; }

        /// <summary>
        /// Button font color.
        /// </summary>
        [DataMember]
        public Optional<string> FontColor { get; set; }

        /// <summary>
        /// Button font color (mouse down).
        /// </summary>
        [DataMember]
        public Optional<string> FontColorClicked { get; set; }

        /// <summary>
        /// Image file name.
        /// </summary>
        [DataMember]
        public Optional<string> Image { get; set; }

        /// <summary>
        /// Image file name (mouse down).
        /// </summary>
        [DataMember]
        public Optional<string> ImageClicked { get; set; }

        /// <summary>
        /// Image overlay.
        /// </summary>
        [DataMember]
        public Optional<string> ImageOverlay { get; set; }

        /// <summary>
        /// Button background color.
        /// </summary>
        [DataMember]
        public Optional<string> BackgroundColor { get; set; }

        /// <summary>
        /// Button background color (mouse down).
        /// </summary>
        [DataMember]
        public Optional<string> BackgroundColorClicked { get; set; }

        /// <summary>
        /// Button font size.
        /// </summary>
        [DataMember]
        public Optional<string> FontSize { get; set; }

        /// <summary>
        /// Button font style.
        /// </summary>
        [DataMember]
        public Optional<FontStyle> FontStyle { get; set; }

        /// <summary>
        /// Button font weight.
        /// </summary>
        [DataMember]
        public Optional<FontWeight> FontWeight { get; set; }

        /// <summary>
        /// Button font decoration.
        /// </summary>
        [DataMember]
        public Optional<FontDecoration> FontDecoration { get; set; }

        /// <summary>
        /// Button font family.
        /// </summary>
        [DataMember]
        public Optional<string> FontFamily { get; set; }

        /// <summary>
        /// The price that should be displayed on the button.
        /// </summary>
        [DataMember]
        public Optional<string> Price { get; set; }

        /// <summary>
        /// Whether the button is pressed or not.
        /// </summary>
        [DataMember]
        public Optional<bool> Pressed { get; set; }

        /// <summary>
        /// Whether the button is disabled or not.
        /// </summary>
        [DataMember]
        public Optional<bool> Disable { get; set; }

        /// <summary>
        /// A list of actions that the button will perform.
        /// </summary>
        /// <value>A list of actions.</value>
        [DataMember]
        public Optional<ISet<Action>> Actions { set; get; }

        /// <summary>
        /// A list of languages used on the button.
        /// </summary>
        /// <value>A list of languages.</value>
        [DataMember]
        public Optional<ISet<Language>> Languages { get; set; }

        /// <summary>
        /// Disabled on outage.
        /// </summary>
        [DataMember]
        public Optional<bool> Outage { set; get; }

        /// <summary>
        /// Reverses the colours on the textblock
        /// </summary>
        [DataMember]
        public Optional<bool> Reverse { set; get; }

        /// <summary>
        /// Button columns span.
        /// </summary>
        [DataMember]
        public int ColSpan { set; get; }

        /// <summary>
        /// Button row span.
        /// </summary>
        [DataMember]
        public int RowSpan { set; get; }

        /// <summary>
        /// Button outage mode.
        /// </summary>
        [DataMember]
        public Optional<bool> OutageMode { get; set; }
    }
}
