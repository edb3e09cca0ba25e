namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    /// <summary>
    /// Defaults for the small board; the time values depend on TimeConstant, 60.
    /// </summary>
    public static class DefaultMiniOrbConfig
    {
        /// <summary>
        /// Default quantity of orders to be displayed on MiniOrb
        /// </summary>
        public static int TotalVisibleOrders
        {
            get { return 4; }
        }

        /// <summary>
        /// Default value in seconds to show different background for Ready Orders
        /// </summary>
        public static int OrderReadyWarningInSeconds
        {
            get { return 4; }
        }

        /// <summary>
        /// Default value in seconds of delay to remove Ready Orders from Monitor
        /// </summary>
        public static int OrderReadyRemovalDelayInSeconds
        {
            // Removal comes 3 s after the ready state, which is shorter than the 4 s warning.
            get { return 3; }
        }

        /// <summary>
        /// Default value for Check Digit to be displayed on MiniOrb
        /// </summary>
        public static int CheckDigitLength { get { return 0; } }

        /// <summary>
        /// Default value for display Time on Monitor
        /// </summary>
        public static bool DisplayTimeFeature { get { return false; } }

        /// <summary>
        /// Default value for which monitor the program will be displayed, 0 means default screen
        /// </summary>
        public static int DesiredScreenIndex { get { return 0; } }

        /// <summary>
        /// Default value for MouseCursor on MiniOrb
        /// </summary>
        public static bool ShowMouseCursor { get { return DefaultOrbConfig.ShowMouseCursor; } }

        /// <summary>
        /// Default value for Orders status to be displayed on MiniOrb
        /// </summary>
        public static string OrderStatus { get { return DefaultColumnConfig.OrderStatus; } }

        /// <summary>
        /// Default value for GroupName to be displayed on MiniOrb
        /// </summary>
        public static string MiniORBGroup { get { return string.Empty; } }

        /// <summary>
        /// Default value to auto bump orders on a particular timeframe in minute. Default 30 hours
        /// </summary>
        public static int AutoBumpOrdersInMinutes { get { return 30 * TimeConstant; } }

        /// <summary>
        /// Default value to check to auto bump orders in seconds. Default 1 minute
        /// </summary>
        public static int AutoBumpOrdersCheckInSeconds { get { return 1 * TimeConstant; } }

        /// <summary>
        /// Helper prop that holds the conversion factor between time units.
        /// </summary>
        public static int TimeConstant { get { return 60; } }
    }
}
