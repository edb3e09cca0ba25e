/*
 * Builds a media URL string by turning the media's name into a supported access path and asking
 * the HTTP media store for a unique URL to it.
 */
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Plugin.ORB.Configuration;
using ZaldeVio.Contracts.ORB.Configurations;
using Media = ZaldeVio.Contracts.ORB.Configurations.Media;

namespace ZaldeVio.Plugin.ORB.Helpers
{
    public static class StringParameterHelper
    {
        public static string GetMediaUrl(IHttpMediaDb httpMediaDb, IMediaPathConverter mediaPathConverter, Media media)
        {
            var mediaAccessPath = mediaPathConverter.GetSupportedFormatByName(media.Name.Value);
            var uri = httpMediaDb.GetUniqueMediaUrl(mediaAccessPath, string.Empty);
            // When the store returns no URI, an empty string is returned instead of null.
            return uri != null ? uri.ToString() : string.Empty;
        }
    }
}
