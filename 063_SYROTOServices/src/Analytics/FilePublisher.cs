using System;
using System.IO;
using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.Services.Analytics.Publisher;

namespace SYROTO.Services.Analytics
{
    /// <summary>
    /// A Publisher that publishes serialized IMessage objects to a local file. 
    /// </summary>
    public class FilePublisher : IPublisher
    {
        /// <summary>
        /// Set once in the constructor; every publish appends to this same path.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// With cleanSlate true an existing file is deleted, so the file holds only messages
        /// published by this instance and later ones.
        /// </summary>
        public FilePublisher(string filePath, bool cleanSlate)
        {
            FilePath = filePath;

            if (cleanSlate && File.Exists(FilePath))
                File.Delete(FilePath);
        }

        /// <summary>
        /// Each message becomes one line of JSON appended to the file. A null message writes
        /// nothing, and any I/O failure is logged rather than thrown.
        /// </summary>
        public void PublishData(Common.IMessage data)
        {
            try
            {
                if (data == null)
                {
                    return;
                }

                // Append mode creates the file if it is missing. The file is opened and closed on
                // every call, so no handle stays open between messages.
                StreamWriter fileWriter = new StreamWriter(FilePath, true);


                // Pump the message data to the file.
                fileWriter.WriteLine(data.ToJSON());

                // Close out to release the lock.
                fileWriter.Close();
            }

            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception trying to publish analytics messages: {0}",
                                          ex.ToString(), LogEventID.ANALYTICS_PUBLISH_MESSAGE_ERROR);
            }
        }
    }
}
