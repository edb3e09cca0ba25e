using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.ScreenDb.Model;
using Button = ZaldeVio.Contracts.ScreenDb.Model.Button;

namespace ZaldeVio.Contracts.Pos.Models.Screens {
    /// <summary>
    /// Attributes with default values of a POS screen button.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScreenButton {
        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public ScreenButton() {
            // These empty defaults apply only when a constructor runs. DataContractSerializer
            // creates instances without calling it, so a received button whose message omits Font,
            // Actions or Languages has them null.
            Font = new Font();
            Actions = new HashSet<ScreenDb.Model.Action>();
            Languages = new HashSet<ScreenDb.Model.Language>();
        }

        /// <summary>
        /// Constructs <see cref="ScreenButton"/> with the info from <paramref name="screenDbPosButton"/>.
        /// </summary>
        /// <param name="screenDbPosButton">Screen db POS button.</param>
        public ScreenButton(Button screenDbPosButton) : this() {
            // This is set explicitly because a bool defaults to false, which would leave every
            // button built from a screen database button hidden.
            Visible = true;

            Number = screenDbPosButton.Number;
            ColSpan = screenDbPosButton.ColSpan;
            RowSpan = screenDbPosButton.RowSpan;
            Text = screenDbPosButton.Text;
            FontColor = screenDbPosButton.FontColor;
            FontColorClicked = screenDbPosButton.FontColorClicked;
            BackgroundColor = screenDbPosButton.BackgroundColor;
            BackgroundColorClicked = screenDbPosButton.BackgroundColorClicked;
            Image = screenDbPosButton.Image;
            ImageClicked = screenDbPosButton.ImageClicked;
            Category = screenDbPosButton.Category;
            KeyScan = screenDbPosButton.KeyScan;
            // The source's KeyShift becomes KeyModifiers, and on the next line its Sound becomes
            // SoundClicked.
            KeyModifiers = screenDbPosButton.KeyShift;
            SoundClicked = screenDbPosButton.Sound;
            // Actions and Languages replace the empty sets made by this(), so a null set on the
            // source leaves this button with null rather than an empty set.
            Actions = screenDbPosButton.Actions;
            Languages = screenDbPosButton.Languages;
            ProductCode = screenDbPosButton.ProductCode;
            // Price, Disable, Pressed, ImageOverlay, State, Outage, Reverse and OutageMode are not
            // taken from the source. They keep their type defaults: null, false, or zero for
            // State.
            OutageModeButtonDisabled = screenDbPosButton.OutageModeButtonDisabled;
        }

        #region Public properties

        /// <summary>
        /// POS button number.
        /// </summary>
        [DataMember]
        public int Number { get; set; }

        /// <summary>
        /// Number of columns for this button (this button will span over this number of columns)
        /// </summary>
        [DataMember]
        public int ColSpan { get; set; }

        /// <summary>
        /// Number of rows for this button (this button will span over this number of rows)
        /// </summary>
        [DataMember]
        public int RowSpan { get; set; }

        /// <summary>
        /// Text for the button.
        /// </summary>
        [DataMember]
        public string Text { set; get; }

        /// <summary>
        /// Font for this button.
        /// </summary>
        [DataMember]
        public Font Font { set; get; }

        /// <summary>
        /// Font color for text (in HTML hex format for colors: #000000).
        /// </summary>
        [DataMember]
        public string FontColor { set; get; }

        /// <summary>
        /// Font color for the button when being clicked (in HTML hex format for colors: #000000).
        /// </summary>
        [DataMember]
        public string FontColorClicked { set; get; }

        /// <summary>
        /// Background color for this button (in HTML hex format for colors: #000000).
        /// </summary>
        [DataMember]
        public string BackgroundColor { set; get; }

        /// <summary>
        /// Background color for this button when is being clicked (in HTML hex format for colors: #000000).
        /// </summary>
        [DataMember]
        public string BackgroundColorClicked { set; get; }

        /// <summary>
        /// The name of the image file for this button.
        /// </summary>
        [DataMember]
        public string Image { set; get; }

        /// <summary>
        /// The image that will be used when the button is pressed.
        /// </summary>
        [DataMember]
        public string ImageClicked { set; get; }

        /// <summary>
        /// The price that should be displayed on the button.
        /// </summary>
        [DataMember]
        public string Price { set; get; }

        /// <summary>
        /// Category id for the button.
        /// </summary>
        [DataMember]
        public int? Category { set; get; }

        /// <summary>
        /// Key scan number for this button.
        /// </summary>
        [DataMember]
        public int? KeyScan { set; get; }

        /// <summary>
        /// Modifiers (Shift, Ctrl, Alt, etc) required for this button.
        /// </summary>
        [DataMember]
        public int? KeyModifiers { set; get; }

        /// <summary>
        /// File name for the wav on this button is pressed.
        /// </summary>
        [DataMember]
        public string SoundClicked { set; get; }

        /// <summary>
        /// Disabled state of this button.
        /// </summary>
        [DataMember]
        public bool Disable { set; get; }

        /// <summary>
        /// Pressed state of the button.
        /// </summary>
        [DataMember]
        public bool Pressed { set; get; }

        /// <summary>
        /// Is the button to be shown or not.
        /// </summary>
        [DataMember]
        public bool Visible { set; get; }

        /// <summary>
        /// Overlay image to be drawn on top of this button.
        /// </summary>
        [DataMember]
        public string ImageOverlay { set; get; }

        /// <summary>
        /// A list of actions that the button will perform.
        /// </summary>
        /// <value>A list of actions.</value>
        [DataMember]
        public ISet<ScreenDb.Model.Action> Actions { get; set; }

        /// <summary>
        /// A list of languages used on the button.
        /// </summary>
        /// <value>A list of languages.</value>
        [DataMember]
        public ISet<Language> Languages { get; set; }

        /// <summary>
        /// The product code.
        /// </summary>
        /// <value>The product code.</value>
        [DataMember]
        public string ProductCode { get; set; }


        /// <summary>
        /// State of the button
        /// </summary>
        [DataMember]
        public ScreenButtonState State { set; get; }

        /// <summary>
        /// Disabled on outage.
        /// </summary>
        [DataMember]
        public bool Outage { set; get; }

        /// <summary>
        /// Reverses the colours on the textblock
        /// </summary>
        [DataMember]
        public bool Reverse { set; get; }

        /// <summary>
        /// Attribute used to check weather the outage mode button will be disabled or not.
        /// </summary>
        [DataMember]
        public bool OutageModeButtonDisabled { set; get; }

        /// <summary>
        /// Indicates if the button is in outage mode.
        /// </summary>
        [DataMember]
        public bool OutageMode { set; get; }

        #endregion
    }
}
