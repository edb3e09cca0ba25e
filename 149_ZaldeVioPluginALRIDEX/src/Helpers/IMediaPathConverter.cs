/*
 * Maps a media file name to a name with a supported extension.
 */
namespace ZaldeVio.Plugin.ALRIDEX.Helpers
{
    public interface IMediaPathConverter
    {
        string GetSupportedFormatByName(string mediaName);
    }
}
