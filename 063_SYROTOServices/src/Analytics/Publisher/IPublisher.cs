using SYROTO.Common;

namespace SYROTO.Services.Analytics.Publisher
{
    /// <summary>
    /// Interface for data publisher
    /// </summary>
    public interface IPublisher
    {
        /// <summary>
        /// Put data and topic to publish a notification to
        /// </summary>
        /// <param name="data">Data to publish</param>
        void PublishData(IMessage data);
    }
}
