/*
 * Rewrites the extension of a media file name to a supported one, using a map of extension pairs.
 * The map is parsed on first use from the MediaConversion system property, or from a built-in
 * default, and is then cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ALRIDEX.Helpers
{
    [Export(typeof(IMediaPathConverter))]
    public class MediaPathConverter : IMediaPathConverter
    {
        #region Private fields
        internal readonly string MediaConversionSystemProperty = "MediaConversion";

        /// <summary>
        /// Semicolon-separated pairs of source:target extensions, each including the dot.
        /// </summary>
        private const string DefaultMediaConversion = ".mp3:.wav;.flac:.wav;.mp4:.webm;.avi:.webm;.wmv:.webm;.mpeg:.webm;.mpg:.webm";

        private readonly Lazy<Dictionary<string, string>> _mediaConversionLazy;
        #endregion
        #region Internal properties
        private Dictionary<string, string> MediaConversion => _mediaConversionLazy.Value;
        #endregion
        #region Imported properties
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public ILogger Logger { get; set; }
        #endregion
        #region Constructor
        public MediaPathConverter()
        {
            // Gives logging a working target before the import replaces it.
            Logger = EmptyLogger.Instance;
            // Because the map is cached, SystemProperties must be imported before the first
            // lookup; otherwise the failure is caught and an empty map is kept, which turns off
            // all conversion.
            _mediaConversionLazy = new Lazy<Dictionary<string, string>>(GetMediaConversion);
        }
        #endregion

        #region Public methods
        public string GetSupportedFormatByName(string mediaName)
        {
            if (MediaConversion.Count == 0)
            {
                return mediaName;
            }

            var mediaType = Path.GetExtension(mediaName);
            // The extension match ignores case. Example: "clip.MP4" has extension ".MP4", which
            // maps to ".webm" and gives "clip.webm".
            if (mediaType != null && MediaConversion.TryGetValue(mediaType, out var convertTo))
            {
                return mediaName.Replace(mediaType, convertTo);
            }

            return mediaName;
        }
        #endregion
        #region Private methods
        private Dictionary<string, string> GetMediaConversion()
        {
            try
            {
                var mediaConversion = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                var mediaConversionProperty = SystemProperties.Get(MediaConversionSystemProperty, null) ??
                                              DefaultMediaConversion;
                // Empty segments from stray semicolons are skipped, tokens that do not split into
                // exactly two parts are ignored, and a repeated source extension keeps its last
                // target.
                foreach (var mediaToken in mediaConversionProperty.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var mediaPair = mediaToken.Split(':');
                    if (mediaPair.Length == 2)
                    {
                        mediaConversion[mediaPair[0]] = mediaPair[1];
                    }
                }

                return mediaConversion;
            }
            catch (Exception e)
            {
                Logger.WriteDebug("There was an error parsing media conversion: " + e.Message);
                // An empty map makes GetSupportedFormatByName return every name unchanged.
                return new Dictionary<string, string>();
            }
        }
        #endregion
    }
}
