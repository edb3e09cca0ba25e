/*
 * Downloads the local promotions XML and the promotions images XML as text from a WCF endpoint at
 * a given URI. Each internal method builds a ChannelFactory from client configuration and hands it
 * to a private helper that opens a channel, reads the returned stream to the end and closes the
 * channel. Both layers catch timeout, communication and other exceptions, abort the factory or
 * channel, and log whether any content had been read. Errors are not rethrown; callers get the
 * text read so far, which is an empty string when nothing arrived, and must treat empty text as
 * failure.
 */
using System;
using System.IO;
using System.ServiceModel;
using SYROTO.Common.Logging;

namespace SYROTO.Services.Promotions
{
    internal class GetFile
    {
        #region Internal static methods

        /// <summary>
        /// Returns the promotions XML text, or an empty string when the download failed.
        /// </summary>
        internal static string GetLocalPromotions(string uri)
        {
            var promotionsFile = string.Empty;
            ChannelFactory<IGetFileService> factory = null;

            try
            {
                LogHelper.Log.InfoFormat("Requesting current local promotions file from '{0}'.", uri,
                                 LogEventID.LOCALPROMOTION_GET_INFO);

                // The "*" name picks the configured client endpoint for IGetFileService, and the
                // address given to CreateChannel replaces the configured address.
                factory = new ChannelFactory<IGetFileService>("*");
                var address = new EndpointAddress(uri);

                // The helper swallows its own errors and returns empty or partial text, so
                // reaching Close does not mean the download succeeded.
                promotionsFile = GetLocalPromotionsFromChannel(factory, address);

                // A graceful close; if it throws, the catch blocks below Abort instead, because a
                // faulted factory cannot be closed cleanly.
                factory.Close();
            }

            catch (TimeoutException ex)
            {
                // Here promotionsFile is non-empty only when the helper returned and factory.Close
                // then failed, so the log says data was received and that text is still returned.
                LogHelper.Log.ErrorFormat("Timeout in channel factory for local promotions. {1} Exception: {0}", 
                    ex.ToString(), GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_GET_FACTORY_ERROR);
                if (factory != null)
                    factory.Abort();
            }

            catch (CommunicationException ex)
            {
                LogHelper.Log.ErrorFormat("Communication exception using channel factory for local promotions. {1} Exception: {0}",
                                          ex.ToString(), GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_GET_FACTORY_ERROR);

                if (factory != null)
                    factory.Abort();
            }

            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception using channel factory for local promotions. {1} Exception: {0}", 
                                          ex.ToString(), GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_GET_FACTORY_ERROR);

                if (factory != null)
                    factory.Abort();
            }

            return promotionsFile;
        }

        /// <summary>
        /// Opens a channel to the address, reads the whole response stream as text and closes the
        /// channel, returning an empty string if anything fails before the read completes.
        /// </summary>
        private static string GetLocalPromotionsFromChannel(ChannelFactory<IGetFileService> factory, 
                                                             EndpointAddress address)
        {
            var promotionsFile = string.Empty;
            IGetFileService channel = null;

            try
            {
                channel = factory.CreateChannel(address);

                // The reader and the response stream are disposed before the channel is closed.
                using (var stream = channel.GetLocalPromotions())
                using (StreamReader reader = new StreamReader(stream))
                {
                    // ReadToEnd holds the whole file in memory as one string.
                    promotionsFile = reader.ReadToEnd();
                }
                
                ((IClientChannel)channel).Close();
            }

            catch (TimeoutException ex)
            {
                // Exceptions from CreateChannel, the call, the read or Close all arrive here; if
                // Close fails after ReadToEnd, the full text is still returned and the log says
                // data was received.
                LogHelper.Log.ErrorFormat("Timeout while downloading local promotions. {1} Exception: {0}", ex.ToString(), 
                    GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_GET_CHANNEL_ERROR);
                // Abort tears the channel down without the handshake that Close would attempt on a
                // faulted channel.
                if (channel != null)
                    ((IClientChannel)channel).Abort();
            }

            catch (CommunicationException ex)
            {
                LogHelper.Log.ErrorFormat("Communication exception while downloading local promotions. {1} Exception: {0}", ex.ToString(), 
                    GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_GET_CHANNEL_ERROR);
                if (channel != null)
                    ((IClientChannel)channel).Abort();
            }

            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception while downloading local promotions. {1} Exception: {0}", ex.ToString(), 
                    GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_GET_CHANNEL_ERROR);
                if (channel != null)
                    ((IClientChannel)channel).Abort();
            }

            return promotionsFile;
        }

        /// <summary>
        /// Same flow as GetLocalPromotions, but fetches the images XML and logs under the image
        /// event IDs.
        /// </summary>
        internal static string GetLocalPromotionsImages(string uri)
        {
            var promoImagesFile = string.Empty;
            ChannelFactory<IGetFileService> factory = null;

            try
            {
                LogHelper.Log.InfoFormat("Requesting current local promotions file from '{0}'.", uri,
                                 LogEventID.LOCALPROMOTION_GET_INFO);

                factory = new ChannelFactory<IGetFileService>("*");
                var address = new EndpointAddress(uri);

                promoImagesFile = GetLocalPromotionsImagesFromChannel(factory, address);

                factory.Close();
            }

            catch (TimeoutException ex)
            {
                LogHelper.Log.ErrorFormat("Timeout in channel factory for local promotions images file. {1} Exception: {0}", ex.ToString(),
                    GetStatusOfPromotionsFile(promoImagesFile), LogEventID.LOCALPROMOTION_IMAGE_GET_FACTORY_ERROR);
                if (factory != null)
                    factory.Abort();
            }

            catch (CommunicationException ex)
            {
                LogHelper.Log.ErrorFormat("Communication exception using channel factory for local promotions images file. {1} Exception: {0}",
                                          ex.ToString(), GetStatusOfPromotionsFile(promoImagesFile), LogEventID.LOCALPROMOTION_IMAGE_GET_FACTORY_ERROR);

                if (factory != null)
                    factory.Abort();
            }

            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception using channel factory for local promotions images file. {1} Exception: {0}",
                                          ex.ToString(), GetStatusOfPromotionsFile(promoImagesFile), LogEventID.LOCALPROMOTION_IMAGE_GET_FACTORY_ERROR);

                if (factory != null)
                    factory.Abort();
            }

            return promoImagesFile;
        }

        /// <summary>
        /// Same as GetLocalPromotionsFromChannel, but it calls GetLocalPromotionsImages.
        /// </summary>
        private static string GetLocalPromotionsImagesFromChannel(ChannelFactory<IGetFileService> factory,
                                                             EndpointAddress address)
        {
            var promotionsFile = string.Empty;
            IGetFileService channel = null;

            try
            {
                channel = factory.CreateChannel(address);

                using (var stream = channel.GetLocalPromotionsImages())
                using (StreamReader reader = new StreamReader(stream))
                {
                    promotionsFile = reader.ReadToEnd();
                }

                ((IClientChannel)channel).Close();
            }

            catch (TimeoutException ex)
            {
                LogHelper.Log.ErrorFormat("Timeout while downloading local promotions images file. {1} Exception: {0}", ex.ToString(),
                    GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_IMAGE_FILE_GET_CHANNEL_ERROR);
                if (channel != null)
                    ((IClientChannel)channel).Abort();
            }

            catch (CommunicationException ex)
            {
                LogHelper.Log.ErrorFormat("Communication exception while downloading local promotions images file. {1} Exception: {0}", ex.ToString(),
                    GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_IMAGE_FILE_GET_CHANNEL_ERROR);
                if (channel != null)
                    ((IClientChannel)channel).Abort();
            }

            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception while downloading local promotions images file. {1} Exception: {0}", ex.ToString(),
                    GetStatusOfPromotionsFile(promotionsFile), LogEventID.LOCALPROMOTION_IMAGE_FILE_GET_CHANNEL_ERROR);
                if (channel != null)
                    ((IClientChannel)channel).Abort();
            }

            return promotionsFile;
        }

        /// <summary>
        /// Text that is only whitespace counts as not received, matching the IsNullOrWhiteSpace
        /// checks callers use to detect failure.
        /// </summary>
        private static string GetStatusOfPromotionsFile(string fileContentReceived)
        {
            return (string.IsNullOrWhiteSpace(fileContentReceived)) ? "Promotions file was NOT received." : "Promotions file data was still received.";
        }

        #endregion Internal static methods
    }
}
