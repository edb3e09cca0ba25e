namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using System.Drawing;

    /// <summary>
    /// Text and colour used when a promo message is created without values.
    /// </summary>
    public static class DefaultPromoMessage
    {
        /// <summary>
        /// Default value for a promo message
        /// </summary>
        public static string Text
        {
            // This text matches DefaultScheduleConfig.PromoSectionMessage; change both together to
            // keep them the same.
            get { return "Only 1% of apple varieties make the cut!"; }
        }

        /// <summary>
        /// Default value for a promo message color
        /// </summary>
        public static Color Color
        {
            get { return Color.White; }
        }
    }
}
