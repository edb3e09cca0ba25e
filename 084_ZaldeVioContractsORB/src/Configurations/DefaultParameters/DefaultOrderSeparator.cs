namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using System.Drawing;

    /// <summary>
    /// Defaults for the line between orders; these match DefaultSeparator except that the border is
    /// Transparent, not Gray.
    /// </summary>
    public static class DefaultOrderSeparator
    {
        /// <summary>
        /// Default value for opacity of the box (when values are passed as int property is converted to double in decimal)
        /// </summary>
        public static double Opacity
        {
            get { return 0.7; }
        }

        /// <summary>
        /// Default value for background color of the box (when values are passed as int property is converted to double in decimal)
        /// </summary>
        public static Color Color
        {
            get { return Color.Gray; }
        }

        /// <summary>
        /// Default value for border color of the box (when values are passed as int property is converted to double in decimal)
        /// </summary>
        public static Color BorderColor
        {
            get { return Color.Transparent; }
        }

        /// <summary>
        /// Default value for Style of the box (when a creation of a new Configuration)
        /// </summary>
        public static string Style
        {
            // The style is the string "1 0", parsed by the consumer.
            get { return "1 0"; }
        }

        /// <summary>
        /// Default value for Thickness of the box (when values are passed as int property is converted to double in decimal)
        /// </summary>
        public static double Thickness
        {
            // Thickness is 2.0 and width is 340, both doubles; they are the same values as
            // DefaultSeparator's.
            get { return 2.0; }
        }

        /// <summary>
        /// Default value for Width of the box (when values are passed as int property is converted to double in decimal)
        /// </summary>
        public static double Width
        {
            get { return 340; }
        }

        /// <summary>
        /// Default value for Alignment of the box (when a creation of a new Configuration)
        /// </summary>
        public static string VerticalAlignment
        {
            // Alignment is a name string, "Bottom", not an enum.
            get { return "Bottom"; }
        }
    }
}
