using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.US.Cashless30
{
    /// <summary> 
    /// A message class to hold the NPDataService messages
    /// </summary> 
    public class WSMessageData : MessageBase
    {
        /// <summary> 
        /// The constructor
        /// </summary> 
        public WSMessageData(string topic)
            : base(topic) {
        }

        /// <summary>
        /// The actual message data
        /// </summary> 
        public string Message { get; set; }

    }
}
