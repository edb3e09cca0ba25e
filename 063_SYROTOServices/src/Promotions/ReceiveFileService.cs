/*
 * Implements the push side of the promotions file exchange and delegates storage and event raising
 * to LocalPromotions. Each receive operation reads the whole incoming stream as text, logs its
 * length, and writes it with the internal write method; any exception is logged and swallowed, so
 * the sender sees the call succeed. The timestamp operations pass through to LocalPromotions and
 * return null when no file is stored.
 */
using System;
using System.IO;

using SYROTO.Common.Logging;

namespace SYROTO.Services.Promotions
{
    public class ReceiveFileService : IReceiveFileService
    {
        public void ReceiveLocalPromotions(Stream stream)
        {
            try
            {
                string fileContent = string.Empty;

                using (StreamReader reader = new StreamReader(stream))
                {
                    fileContent = reader.ReadToEnd();
                }

                LogHelper.Log.InfoFormat("ReceiveFileService - Local Promotion Received. Length: {0}", 
                    fileContent != null ? fileContent.Length : 0, LogEventID.LOCALPROMOTION_RECEIVE_INFO);
                // Unlike the pull path, there is no emptiness check, so an empty upload overwrites
                // the stored file and raises the update event.
                LocalPromotions.WriteLocalPromotionsFile(fileContent);
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception trying to receive the local promotions file: {0}", 
                    ex.ToString(), LogEventID.LOCALPROMOTION_RECEIVE_ERROR);
            }
        }

        public string GetCurrentLocalPromotionsTimestamp()
        {
            // Errors from reading a malformed stored file are not caught here and return to the
            // caller as a service fault.
            return LocalPromotions.GetLocalPromotionsTimestamp();
        }

        public void ReceiveLocalPromotionsImages(Stream stream)
        {
            try
            {
                string fileContent = string.Empty;

                using (StreamReader reader = new StreamReader(stream))
                {
                    fileContent = reader.ReadToEnd();
                }

                LogHelper.Log.InfoFormat("ReceiveFileService - Local promotions images file received. Length: {0}", 
                    fileContent != null ? fileContent.Length : 0, LogEventID.LOCALPROMOTION_IMAGE_RECEIVE_INFO);
                // The images XML is parsed inside the write, after the file is replaced, so
                // malformed content is logged here but the stored file already holds it.
                LocalPromotions.WriteLocalPromotionImagesFile(fileContent);
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception trying to receive the local promotions images file: {0}", ex.ToString(),
                    LogEventID.LOCALPROMOTION_IMAGE_RECEIVE_ERROR);
            }
        }

        public string GetCurrentLocalPromotionsImagesTimestamp()
        {
            return LocalPromotions.GetLocalPromotionImagesTimestamp();
        }
    }
}
