namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using System.Drawing;

    /// <summary>
    /// Defaults for a new schedule configuration: colours, font, title, footer and promo text.
    /// </summary>
    public static class DefaultScheduleConfig
    {
        /// <summary>
        /// Default value for activated config (when a creation of a new Configuration)
        /// </summary>
        public static bool IsActive
        {
            // New schedules start active, so they take effect as soon as they are created.
            get { return true; }
        }

        /// <summary>
        /// Default value for Backcol property
        /// </summary>
        public static Color BackgroundColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Default value for ArrowCol property
        /// </summary>
        public static Color ArrowColor
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Default value for Font property
        /// </summary>
        public static string Font
        {
            // The font is given by family name; it only takes effect if that font is installed on
            // the display machine.
            get { return "Arial"; }
        }

        /// <summary>
        /// Default value for background color of columns (when a creation of a new Configuration)
        /// </summary>
        public static Color ColumnsBackgroundColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Default value for title background color whent he config was created
        /// </summary>
        public static Color TitleBackgroundColor
        {
            // A Transparent title background lets the background colour show through.
            get { return Color.Transparent; }
        }

        /// <summary>
        /// Default value for title color whent he config was created
        /// </summary>
        public static Color TitleColor
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Default value for title text whent he config was created
        /// </summary>
        public static string TitleText
        {
            get { return "Watch here for your number"; }
        }

        /// <summary>
        /// Default value for footer background color whent he config was created
        /// </summary>
        public static Color FooterBackgroundColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Default value for footer title color whent he config was created
        /// </summary>
        public static Color FooterTextColor
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Default value for footer text whent he config was created
        /// </summary>
        public static string FooterMessage
        {
            get { return "Drive-thru now open 24 hours!"; }
        }

        /// <summary>
        /// Default value for promo section background color whent he config was created
        /// </summary>
        public static Color PromoSectionMessageBackgroundColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Default value for title color whent he config promo section message was created
        /// </summary>
        public static Color PromoSectionMessageColor
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Default value for title text whent he config promo section message was created
        /// </summary>
        public static string PromoSectionMessage
        {
            // This must stay equal to DefaultPromoMessage.Text if both places are meant to show
            // the same default.
            get { return "Only 1% of apple varieties make the cut!"; }
        }

        /// <summary>
        /// Default value for program missing.
        /// </summary>
        public static string ProgramValue
        {
            // An empty string marks a schedule that has no program set.
            get { return string.Empty; }
        }
    }
}
