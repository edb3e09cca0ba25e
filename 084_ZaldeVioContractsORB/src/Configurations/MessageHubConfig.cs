namespace ZaldeVio.Contracts.ORB.Configurations
{
    /// <summary>
    /// Constant values for MessageHub topics
    /// </summary>
    public static class MessageHubConfig
    {
        /// <summary>
        /// Topic for messages going to the display front end.
        /// </summary>
        public const string TopicToFrontEnd = "OrbUiMessages";

        /// <summary>
        /// Topic for bump messages.
        /// </summary>
        public const string TopicToExtention = "BumpOrderMessage";
    }
}
