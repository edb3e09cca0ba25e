namespace SYROTO.Common.Logging
{
    /// <summary>
    /// Event ids of the kiosk's log entries, one range per area.
    /// </summary>
    public static class LogEventID
    {
        public const int SERVICE_EXCEPTION = 20001;

        public const int NPOSExceptions = 30001;

        public const int OFFERS_31001 = 31001;

        public const int LOCALPROMOTION_GET_INFO = 33001;
        public const int LOCALPROMOTION_GET_ERROR = 33002;
        public const int LOCALPROMOTION_GET_FACTORY_ERROR = 33003;
        public const int LOCALPROMOTION_GET_CHANNEL_ERROR = 33004;
        public const int LOCALPROMOTION_RECEIVE_INFO = 33005;
        public const int LOCALPROMOTION_RECEIVE_ERROR = 33006;
        public const int LOCALPROMOTION_IMAGE_GET_ERROR = 33011;
        public const int LOCALPROMOTION_IMAGE_GET_FACTORY_ERROR = 33012;
        public const int LOCALPROMOTION_IMAGE_FILE_GET_CHANNEL_ERROR = 33013;
        public const int LOCALPROMOTION_IMAGE_RECEIVE_INFO = 33014;
        public const int LOCALPROMOTION_IMAGE_RECEIVE_ERROR = 33015;
        public const int LOCALPROMOTION_IMAGE_NOTIFY_SUBACTIVITY_ERROR = 33016;
        public const int LOCALPROMOTION_PARSE_IMAGES_ERROR = 33017;

        public const int ANALYTICS_PUBLISH_MESSAGE_ERROR = 34001;

        public enum EventID
        {
            KIOSK_MISC_ERROR = 40001,
            ProductNameParseError = 40002,
            WARN_DATA_ACCESS = 40003
        }
    }
}
