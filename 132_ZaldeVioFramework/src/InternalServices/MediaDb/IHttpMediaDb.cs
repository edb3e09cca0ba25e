/*
 * Gives a path and builds media URLs from a media name and a locale, in plain or unique form.
 */
namespace ZaldeVio.Framework.InternalServices.MediaDb
{
    using System;

    public interface IHttpMediaDb
    {
        string Path { get; }

        Uri GetMediaUrl(string mediaName, string locale);

        Uri GetUniqueMediaUrl(string mediaName, string locale);
    }
}
