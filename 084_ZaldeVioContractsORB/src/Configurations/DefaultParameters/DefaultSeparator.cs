namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using System.Drawing;

    /// <summary>
    /// General separator defaults; the border is Gray here, where the order separator's border is
    /// Transparent.
    /// </summary>
    public static class DefaultSeparator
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
            get { return Color.Gray; }
        }

        /// <summary>
        /// Default value for Style of the box (when a creation of a new Configuration)
        /// </summary>
        public static string Style
        {
            // The style is the string "1 0", in the same form as DefaultOrderSeparator.Style.
            get { return "1 0"; }
        }

        /// <summary>
        /// Default value for Thickness of the box (when values are passed as int property is converted to double in decimal)
        /// </summary>
        public static double Thickness
        {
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
            get { return "Bottom"; }
        }
    }
}
