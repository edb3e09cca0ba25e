namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using System.Drawing;

    /// <summary>
    /// Colours for the instruction area when a new configuration is created.
    /// </summary>
    public static class DefaultInstructionArea
    {
        /// <summary>
        /// Default value for backgroud color (when a creation of a new Configuration)
        /// </summary>
        public static Color BackgroundColor
        {
            get { return Color.Gray; }
        }

        /// <summary>
        /// Default value for text color (when a creation of a new Configuration)
        /// </summary>
        public static Color TextColor
        {
            get { return Color.White; }
        }
    }
}
