namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using Framework;

    /// <summary>
    /// Scheduling defaults for a program in the promo area.
    /// </summary>
    public static class DefaultProgram
    {
        /// <summary>
        /// Default days when a program should be played
        /// </summary>
        public static DaysOfWeek Days
        {
            get { return DaysOfWeek.All; }
        }

        /// <summary>
        /// Default time to start playing Program Time of Start
        /// </summary>
        public static Time Start
        {
            // Start and End both use the default Time, so a new program has an identical start and
            // end.
            get { return new Time(); }
        }

        /// <summary>
        /// Default time to stop playing Program Time of End
        /// </summary>
        public static Time End
        {
            get { return new Time(); }
        }

        /// <summary>
        /// Default value if a program should be be played always
        /// </summary>
        public static bool IsDefault
        {
            // A new program is not the always-play default until marked so.
            get { return false; }
        }
    }
}
