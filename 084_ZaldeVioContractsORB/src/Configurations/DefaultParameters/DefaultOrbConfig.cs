namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    /// <summary>
    /// Layout, animation and display defaults for the regular board.
    /// </summary>
    public static class DefaultOrbConfig
    {
        /// <summary>
        /// Default value for Restaurant Area to be displayed
        /// </summary>
        public static string RestaurantArea
        {
            get { return "FC"; }
        }

        /// <summary>
        /// Default value for Side to be displayed showing OrderToServe section
        /// </summary>
        public static string Side
        {
            get { return "Left"; }
        }

        /// <summary>
        /// Default value for pixels moved per animation frame
        /// </summary>
        public static int PixelsPerFrame
        {
            // At 30 frames per second, 2 pixels per frame scrolls 60 pixels per second.
            get { return 2; }
        }

        /// <summary>
        /// Default value for time in seconds between promo message changes
        /// </summary>
        public static int PromoMessageDelayUpdateInSeconds
        {
            get { return 5; }
        }

        /// <summary>
        /// Default value for using marquee animation on Orb
        /// </summary>
        public static bool MarqueeAnimation
        {
            get { return true; }
        }

        /// <summary>
        /// Default value for duration in milliseconds of a height change
        /// </summary>
        public static int HeightChangeDurationInMilliseconds
        {
            // A height change runs for half a second, about 15 frames at 30 fps.
            get { return 500; }
        }

        /// <summary>
        /// Default value for showing the promo area on the orb
        /// </summary>
        public static bool PromoAreaEnabled
        {
            // The promo area is off by default, so the slide and message delays only apply once it
            // is enabled.
            get { return false; }
        }

        /// <summary>
        /// Default value for time that will be shown for each item in promo area in seconds
        /// </summary>
        public static int DefaultSlideTimeInSeconds
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Frame rate property that defines the target frames per second
        /// </summary>
        public static int DesiredFrameRateProperty { get { return 30; } }

        /// <summary>
        /// Default value for which monitor the program will be displayed, 0 means default screen
        /// </summary>
        public static int DesiredScreenIndex { get { return 0; } }

        /// <summary>
        /// Default value for MouseCursor on Orb and MiniOrb
        /// </summary>
        public static bool ShowMouseCursor { get { return false; } }

        /// <summary>
        /// Default value for DisplayDeliverEarlyOnOrb.
        /// </summary>
        public static bool DisplayDeliverEarlyOnOrb { get { return true; } }
    }
}
