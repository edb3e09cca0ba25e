using ZaldeVio.Framework.InternalServices.MediaDb;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
    /// <summary>
    /// Media Repository.
    /// </summary>
    public interface IMediaRepository : IDisposable
    {
        /// <summary>
        /// File system path.
        /// </summary>
        /// <value>The file system path.</value>
        string FileSystemPath { get; }

        /// <summary>
        /// Object's Locale segments.
        /// </summary>
        /// <remarks>
        /// For example "pt/br".
        /// </remarks>
        /// <value>The locale segments.</value>
        string[] LocaleSegments { get; }

        /// <summary>
        /// Gets the media file names.
        /// </summary>
        ISet<string> MediaFileNames { get; }

        /// <summary>
        /// Gets the media tag.
        /// </summary>
        /// <param name="mediaFileName">Name of the media file.</param>
        /// <returns>The tag</returns>
        string GetMediaTag(string mediaFileName);

        /// <summary>
        /// Reads the media as stream.
        /// </summary>
        /// <param name="mediaFileName">Name of the media file.</param>
        /// <returns>The media</returns>
        Stream ReadMediaAsStream(string mediaFileName);

        /// <summary>
        /// Reads the media.
        /// </summary>
        /// <param name="mediaFileName">Name of the media file.</param>
        /// <returns>The media</returns>
        Media ReadMedia(string mediaFileName);
    }
}
