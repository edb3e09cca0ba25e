/*
 * Adds media repositories per locale and reads media by file name and locale as a Stream, a Media
 * object or a tag string.
 */
namespace ZaldeVio.Framework.InternalServices.MediaDb
{
    using System.IO;

    public interface IMediaDb
    {
        bool AddMediaRepository(string path, string locale);

        Stream ReadMediaAsStream(string mediaFileName, string locale);

        Media ReadMedia(string mediaFileName, string locale);

        string ReadTag(string mediaFileName, string locale);
    }
}
