namespace ZaldeVio.Contracts.ORB.Configurations
{
    /// <summary>
    /// Kind of types a video can be
    /// </summary>
    public enum MediaType
    {
        /// <summary>
        /// Empty type, used to control a default type as undefined
        /// </summary>
        Empty,

        /// <summary>
        /// Image Media
        /// </summary>
        Image,

        /// <summary>
        /// Video Media
        /// </summary>
        Video
    }
}
