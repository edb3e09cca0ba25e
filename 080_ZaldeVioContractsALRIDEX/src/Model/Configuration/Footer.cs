/*
 * Settings for the footer bar: the clock, touchscreen and side status colors, alert colors for
 * pending and held orders, pending buns and parked orders, the park location message, the mirror
 * mode color, printer status message timing and fonts, and the footer message font and color.
 */
using System.Xml.Serialization;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class Footer
    {
        /// <summary>
        /// ShowClock sits beside ClockFont, ClockFontColor, ClockBackgroundColor and TimeFormat
        /// further down.
        /// </summary>
        public bool ShowClock { get; set; }

        public Font DefaultFont { get; set; }

        public string BackgroundColor { get; set; }

        public int LeadingSize { get; set; }

        public string TouchscreenOnFontColor { get; set; }

        public string TouchscreenOffFontColor { get; set; }

        /// <summary>
        /// Kept beside SideOnFontColor and SideOffFontColor, which follow it.
        /// </summary>
        public bool DisplaySideStatus { get; set; }

        public string SideOnFontColor { get; set; }

        public string SideOffFontColor { get; set; }

        public Font ClockFont { get; set; }

        public string ClockFontColor { get; set; }

        public string ClockBackgroundColor { get; set; }

        /// <summary>
        /// The format string is stored as given and not validated here.
        /// </summary>
        public string TimeFormat { get; set; }

        public string FailoverFontColor { get; set; }

        public string PendingOrdersAlertFontColor { get; set; }

        public string PendingOrdersAlertBackgroundColor { get; set; }

        public string HeldOrdersAlertFontColor { get; set; }

        public string HeldOrdersAlertBackgroundColor { get; set; }

        public string HeldScrollModeIndicatorBackgroundColor { get; set; }

        public string PendingBunsFontColor { get; set; }

        public string PendingBunsBackgroundColor { get; set; }

        public string PendingParkedFontColor { get; set; }

        public string PendingParkedBackgroundColor { get; set; }

        public Font ParkLocationMessageFont { get; set; }

        public string ParkLocationMessageBackgroundColor { get; set; }

        public string ParkLocationMessageFontColor { get; set; }

        public string MirrorModeFrontColor { get; set; }

        /// <summary>
        /// The three printer status timings are plain ints; nothing here relates them to each other
        /// or limits their range.
        /// </summary>
        public int PrinterStatusMessageExpirationTime { get; set; }

        public int PrinterStatusMessageDisplayedTime { get; set; }

        public int PrinterStatusMessageNotDisplayedTime { get; set; }

        public Font PrinterStatusMessageFont { get; set; }

        /// <summary>
        /// FooterMessageFont and FooterMessageFontColor are separate from the printer status font
        /// and color above them.
        /// </summary>
        public Font FooterMessageFont { get; set; }

        public string PrinterStatusMessageFontColor { get; set; }

        public string FooterMessageFontColor { get; set; }
    }
}
