/*
 * Serializable screen button model: grid position and span, normal and clicked looks, an optional
 * key binding, a sound, state flags, and outage fields.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens
{
    [Serializable]
    public class UiScreenButton
    {
        /// <summary>
        /// Creates Font so it starts non-null. Every other reference member starts null, and every
        /// bool starts false.
        /// </summary>
        public UiScreenButton()
        {
            Font = new Font();
        }

        public int Number { get; set; }

        public int ColSpan { get; set; }

        public int RowSpan { get; set; }

        public string Text { get; set; }

        public Font Font { get; set; }

        public string FontColor { get; set; }

        public string FontColorClicked { get; set; }

        public string BgColor { get; set; }

        public string BgColorClicked { get; set; }

        public string Image { get; set; }

        public string ImageClicked { get; set; }

        public string Price { get; set; }

        /// <summary>
        /// Nullable, so a button can have no key code at all; KeyModifiers below follows the same
        /// rule.
        /// </summary>
        public int? KeyScan { get; set; }

        public int? KeyModifiers { get; set; }

        public string SoundClicked { get; set; }

        public bool Disable { get; set; }

        public bool Pressed { get; set; }

        /// <summary>
        /// A plain bool, so a new button starts with Visible false until it is set.
        /// </summary>
        public bool Visible { get; set; }

        public string ImageOverlay { get; set; }

        public bool Outage { get; set; }

        /// <summary>
        /// Stored as text only; this model neither computes nor checks it.
        /// </summary>
        public string Md5 { get; set; }
        public string OutageLabel { get; set; }

        public bool OutageModeButtonDisabled { get; set; }
        public string ProductCode { get; set; }
        public bool OutageMode { get; set; }
    }
}
