/*
 * Maps MediaAlias keys to media file names, set singly or from a dictionary, and read singly, for
 * several aliases or all.
 */
namespace ZaldeVio.Framework.InternalServices.MediaDb
{
    using System.Collections.Generic;

    public interface IMediaAliasTable
    {
        void SetMediaAlias(MediaAlias mediaAlias, string mediaFileName);

        void SetMediaAlias(IDictionary<MediaAlias, string> aliases);

        string GetMediaFileName(MediaAlias mediaAlias);

        IDictionary<MediaAlias, string> GetMediaFileNames(IEnumerable<MediaAlias> aliases);

        IDictionary<MediaAlias, string> GetAllMediaFileNames();
    }
}
