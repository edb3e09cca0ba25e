/*
 * Stores two XML files at fixed relative paths, the promotions data and the promotions image map,
 * and raises static events when they change. Files arrive either by pulling through GetFile in the
 * Update methods or by being pushed to ReceiveFileService, which calls the internal write methods.
 * Each write overwrites its file and then raises its event: the promotions event carries the file
 * path, and the images event carries parsed replacements. Timestamps are read from the root
 * element's "timestamp" attribute. Both events start with an empty delegate, so raising them needs
 * no null check.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.Services.Promotions.Events;

namespace SYROTO.Services.Promotions
{
    public class LocalPromotions
    {
        #region Events

        /// <summary>
        /// Event to notify listeners that the local promotions file has been updated.
        /// </summary>
        public static event Action<string> LocalPromotionsUpdated = delegate {};

        /// <summary>
        /// Event to notify listeners that a replacement for an existing button image is available.
        /// </summary>
        public static event Action<ReplaceImagesEventArgs> LocalPromotionImagesUpdated = delegate { };

        #endregion Events

        #region Public static methods

        public static bool LocalPromotionsFileExists()
        {
            return File.Exists(LOCAL_PROMOTIONS_FILE_PATH);
        }

        public static bool LocalPromotionsImagesFileExists()
        {
            return File.Exists(LOCAL_PROMOTIONS_IMAGES_FILE_PATH);
        }

        /// <summary>
        /// Empty or whitespace-only text, which is how GetFile reports a failed download, leaves
        /// the existing file untouched and only logs a warning.
        /// </summary>
        public static void UpdateLocalPromotions(string uri)
        {
            try
            {
                string content = GetFile.GetLocalPromotions(uri);

                if (string.IsNullOrWhiteSpace(content))
                {
                    LogHelper.Log.Warn("Did not receive the local promotions file, or received an empty local promotions file.",
                        LogEventID.LOCALPROMOTION_GET_ERROR);
                    return;
                }

                WriteLocalPromotionsFile(content);
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so errors from writing the file or from synchronous event
                // handlers reach the caller.
                LogHelper.Log.Error("Error when tried to Update Local Promotions.", ex, LogEventID.SERVICE_EXCEPTION);
                throw ex;
            }
        }

        /// <summary>
        /// Returns false when nothing usable arrived, and true once the file is written and the
        /// event raised.
        /// </summary>
        public static bool UpdateLocalPromotionsImages(string uri)
        {
            try
            {
                string content = GetFile.GetLocalPromotionsImages(uri);

                if (string.IsNullOrWhiteSpace(content))
                {
                    LogHelper.Log.Warn("Did not receive the local promotions file, or received an empty local promotions file.",
                        LogEventID.LOCALPROMOTION_GET_ERROR);
                    return false;
                }

                // The event payload is parsed from the content after the file is written, so
                // malformed XML throws here with the file already replaced.
                return WriteLocalPromotionImagesFile(content);
            }
            catch (Exception ex)
            {
                LogHelper.Log.Error("Error updating local promotions images file.", ex,
                    LogEventID.LOCALPROMOTION_IMAGE_GET_ERROR);
                throw ex;
            }
        }

        /// <summary>
        /// Raises the images event from the stored file without downloading; a missing or malformed
        /// file is logged and no event fires.
        /// </summary>
        public static void LoadLocalPromotionsImagesFromFile()
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(LOCAL_PROMOTIONS_IMAGES_FILE_PATH))
                {
                    var imagesXml = XDocument.Load(reader);
                    LocalPromotionImagesUpdated(new ReplaceImagesEventArgs(imagesXml.Root));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception loading local promotions images from file: {0}", ex.ToString(), 
                    LogEventID.LOCALPROMOTION_IMAGE_NOTIFY_SUBACTIVITY_ERROR);
            }
        }

        #endregion Public static methods

        #region Internal static methods

        internal static void WriteLocalPromotionsFile(string content)
        {
            File.WriteAllText(LOCAL_PROMOTIONS_FILE_PATH, content);

            // Handlers receive the path, not the content, so they must read the file themselves.
            LocalPromotionsUpdated(LOCAL_PROMOTIONS_FILE_PATH);
        }

        internal static bool WriteLocalPromotionImagesFile(string content)
        {
            File.WriteAllText(LOCAL_PROMOTIONS_IMAGES_FILE_PATH, content);
            // ReplaceImagesEventArgs parses the content before any handler runs, and a parse
            // failure throws from here after the file has been overwritten.
            LocalPromotionImagesUpdated(new ReplaceImagesEventArgs(content));
            return true;
        }

        /// <summary>
        /// Returns null when the file is absent; otherwise it loads the document and returns what
        /// XmlHelper.GetAttributeValue reads from the root's "timestamp" attribute, and malformed
        /// XML throws.
        /// </summary>
        private static string GetCurrentTimestamp(string filepath)
        {
            if (!File.Exists(filepath)) { return null; }

            XDocument imagesXml;
            using (XmlReader reader = XmlReader.Create(filepath))
            {
                imagesXml = XDocument.Load(reader);
            }
            return XmlHelper.GetAttributeValue(imagesXml.Root, "timestamp");
        }

        internal static string GetLocalPromotionsTimestamp()
        {
            return GetCurrentTimestamp(LOCAL_PROMOTIONS_FILE_PATH);
        }

        internal static string GetLocalPromotionImagesTimestamp()
        {
            return GetCurrentTimestamp(LOCAL_PROMOTIONS_IMAGES_FILE_PATH);
        }

        #endregion Internal static methods

        #region Internal static fields

        /// <summary>
        /// These paths resolve against the process working directory, so the files' location
        /// depends on where the process is started.
        /// </summary>
        private const string LOCAL_PROMOTIONS_FILE_PATH = @"..\PosData\localpromotions-db.xml";
        private const string LOCAL_PROMOTIONS_IMAGES_FILE_PATH = @"..\PosData\localpromotions-images-db.xml";

        #endregion Internal static fields
    }
}
