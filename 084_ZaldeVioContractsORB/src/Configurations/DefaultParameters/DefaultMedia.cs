namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    using System;

    /// <summary>
    /// Defaults used when a media item leaves fields unset.
    /// </summary>
    public static class DefaultMedia
    {
        /// <summary>
        /// Default value for Media Item Name
        /// </summary>
        public static string Name
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Default value for Time to show document in seconds
        /// </summary>
        public static int Seconds
        {
            get { return 5; }
        }

        /// <summary>
        /// Default value to be acquiried when a unknown video type is required
        /// </summary>
        public static Enum Type
        {
            // The type is boxed as Enum, so callers cast back to MediaType; an unknown type falls
            // back to Image, not Empty.
            get { return MediaType.Image; }
        }
    }
}
