namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using System.Drawing;

    /// <summary>
    /// Defaults for an order item box when a new configuration is created.
    /// </summary>
    public static class DefaultOrderItemSection
    {
        /// <summary>
        /// Default value for backgroud color (when a creation of a new Configuration)
        /// </summary>
        public static Color BackgroundColor
        {
            get { return Color.Transparent; }
        }

        /// <summary>
        /// Default value for text color (when a creation of a new Configuration)
        /// </summary>
        public static Color TextColor
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Default value for opacity of the box (when values are passed as int property is converted to double in decimal)
        /// </summary>
        public static double Opacity
        {
            // Opacity is a fraction from 0 to 1, where 0.7 means 70 percent.
            get { return 0.7; }
        }
    }
}
