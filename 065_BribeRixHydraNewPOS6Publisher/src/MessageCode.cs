namespace BribeRix.Hydra.NewPOS6Publisher
{
    /// <summary>
    /// Event ids for LoggerUtil.LogMessage, which takes ints. The configuration codes are the ones the
    /// TLD-only driver's ConfigUtil writes (5600 to 5608); NONE is 0, which LoggerUtil logs as debug.
    /// </summary>
    public static class MessageCode
    {
        public const int NONE = 0;
        public const int CONFIG_STRING_SECTION_MISSING = 5600;
        public const int CONFIG_STRING_SETTING_MISSING = 5601;
        public const int CONFIG_STRING_EXCEPTION = 5602;
        public const int CONFIG_BOOL_SECTION_MISSING = 5603;
        public const int CONFIG_BOOL_SETTING_MISSING = 5604;
        public const int CONFIG_BOOL_EXCEPTION = 5605;
        public const int CONFIG_INT_SECTION_MISSING = 5606;
        public const int CONFIG_INT_SETTING_MISSING = 5607;
        public const int CONFIG_INT_EXCEPTION = 5608;
    }

    /// <summary>
    /// Event id by level, for messages without a code of their own: Info is the first id of the
    /// range that LoggerUtil logs at info level (1000 to 2999).
    /// </summary>
    public static class LogLevel
    {
        public const int Info = 1000;
    }
}
