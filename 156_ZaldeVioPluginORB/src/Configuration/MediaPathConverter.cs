/*
 * Rewrites a media file name's extension to a replacement format, using pairs of extensions. The
 * pairs come from the "MediaConversion" system property, or from the default list when that
 * property is null. They are parsed once, on first use, through a Lazy, so later changes to the
 * property are not seen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ORB.Configuration
{
    [Export(typeof(IMediaPathConverter))]
    public class MediaPathConverter : IMediaPathConverter
    {
        private const string DefaultMediaConversion = ".mp3:.wav;.flac:.wav;.mp4:.webm;.avi:.webm;.wmv:.webm;.mpeg:.webm;.mpg:.webm";
        internal readonly string MediaConversionSystemProperty = "MediaConversion";

        private readonly Lazy<IDictionary<string, string>> _mediaConversionLazy;
        private IDictionary<string, string> MediaConversion => _mediaConversionLazy.Value;

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        public MediaPathConverter()
        {
            Logger = EmptyLogger.Instance;
            _mediaConversionLazy = new Lazy<IDictionary<string, string>>(GetMediaConversion);
        }

        public string GetSupportedFormatByName(string mediaName)
        {
            // An empty rule set, as after a parse error, leaves every name unchanged.
            if (MediaConversion.Count == 0) return mediaName;

            string outputExtension;
            string extension = Path.GetExtension(mediaName);

            // GetExtension keeps the dot and returns null for a null name; keys ignore case, so
            // "clip.MP4" matches ".mp4" and becomes "clip.webm".
            if (extension != null && MediaConversion.TryGetValue(extension, out outputExtension))
            {
                return mediaName.Replace(extension, outputExtension);
            }

            return mediaName;
        }

        private IDictionary<string, string> GetMediaConversion()
        {
            try
            {
                var mediaTranscodeRules = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                string convert = (SystemProperties.Get(MediaConversionSystemProperty) ?? DefaultMediaConversion);
                
                // Entries split on ';' with empty ones dropped, then on ':'; an entry without
                // exactly two parts is skipped, and a repeated source extension keeps its last
                // target.
                foreach (string conversionString in convert.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] media = conversionString.Split(':');
                    if (media.Length == 2)
                    {
                        mediaTranscodeRules[media[0]] = media[1];
                    }
                }

                return mediaTranscodeRules;
            }
            catch (Exception exception)
            {
                // A parse failure is logged and gives an empty rule set, so conversion calls still
                // return the name.
                Logger.WriteDebug("There was an error parsing media conversion: " + exception.Message);

                return new Dictionary<string, string>();
            }
        }
    }
}
