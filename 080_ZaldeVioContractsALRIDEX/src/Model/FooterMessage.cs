using ZaldeVio.Contracts.ALRIDEX.Model.Configuration;
using ZaldeVio.Framework;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    /// <summary>
    /// Footer message parse.
    /// </summary>
    public class FooterMessage
    {
        private static readonly XName FooterMessageTag = "FooterMessage";
        private static readonly XName MessageTag = "message";
        private static readonly XName FontTag = "font";
        private static readonly XName ColorTag = "color";
        private static readonly XName ExpirationTimeTag = "expirationTime";
        private static readonly XName TimeMessageDisplayedTag = "timeMessageDisplayed";
        private static readonly XName TimeMessageNotDisplayedTag = "timeMessageNotDisplayed";

        private readonly ConfigData _config;

        /// <summary>
        /// Gets or sets message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets font.
        /// </summary>
        public Font Font { get; set; }

        /// <summary>
        /// Gets or sets font color.
        /// </summary>
        public string FontColor { get; set; }

        /// <summary>
        /// Gets or sets expiration time.
        /// </summary>
        public int ExpirationTime { get; set; }

        /// <summary>
        /// Gets or sets time message should be displayed.
        /// </summary>
        public int TimeMessageDisplayed { get; set; }

        /// <summary>
        /// Gets or sets time message should not be displayed.
        /// </summary>
        public int TimeMessageNotDisplayed { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="config">Config.</param>
        public FooterMessage(ConfigData config)
        {
            _config = config;
        }

        /// <summary>
        /// Parse.
        /// </summary>
        /// <param name="xml">Data.</param>
        public void Parse(XElement xml)
        {
            // Without a FooterMessage element nothing is assigned and every property keeps its
            // previous value.
            var footerMessageTag = xml.Element(FooterMessageTag);
            if (footerMessageTag == null)
            {
                return;
            }

            // A missing message attribute yields an empty string rather than null.
            Message = footerMessageTag.GetAttribute(MessageTag, string.Empty);
            // Font falls back to the printer status message font from the footer configuration.
            Font = new Font(footerMessageTag.GetAttribute(FontTag, _config.Footer.PrinterStatusMessageFont.Description));
            FontColor = footerMessageTag.GetAttribute(ColorTag, _config.Footer.PrinterStatusMessageFontColor);
            // A missing attribute and a value of zero or less both end up as the configured
            // expiration time, e.g. "0" or "-5" become the configured value.
            ExpirationTime = footerMessageTag.GetAttribute(ExpirationTimeTag, _config.Footer.PrinterStatusMessageExpirationTime);
            if (ExpirationTime <= 0)
            {
                ExpirationTime = _config.Footer.PrinterStatusMessageExpirationTime;
            }

            // Displayed and not-displayed times follow the same rule: only positive values from
            // the XML are kept, anything else takes the configured printer status message time.
            TimeMessageDisplayed = footerMessageTag.GetAttribute(TimeMessageDisplayedTag, _config.Footer.PrinterStatusMessageDisplayedTime);
            if (TimeMessageDisplayed <= 0)
            {
                TimeMessageDisplayed = _config.Footer.PrinterStatusMessageDisplayedTime;
            }

            TimeMessageNotDisplayed = footerMessageTag.GetAttribute(TimeMessageNotDisplayedTag, _config.Footer.PrinterStatusMessageNotDisplayedTime);
            if (TimeMessageNotDisplayed <= 0)
            {
                TimeMessageNotDisplayed = _config.Footer.PrinterStatusMessageNotDisplayedTime;
            }
        }
    }
}
