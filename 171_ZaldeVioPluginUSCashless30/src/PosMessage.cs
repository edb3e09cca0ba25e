using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.US.Cashless30
{
    /// <summary> 
    /// A message class to hold the POS messages
    /// </summary> 
    public class PosMessage : MessageBase
    {
        /// <summary>
        /// The actual message data
        /// </summary> 
        public string Message { get; set; }

        /// <summary>
        /// The constructor
        /// </summary> 
        public PosMessage(string topic, ILogger log)
            : base(topic) {
        }
    }
}
