/*
 * Looks up MediaInfo for a media file name in a locale.
 */
namespace ZaldeVio.Framework.InternalServices.MediaDb
{
    public interface IMediaBroker
    {
        MediaInfo GetMediaInfo(string mediaFileName, string locale);
    }
}
