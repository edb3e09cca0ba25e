/*
 * Pub/sub message that carries one DumpFile under the fixed topic DumpMessage, which the
 * constructor passes to the base class.
 */
using ZaldeVio.Extension.SmartRouting.DumpUi.Model;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Extension.SmartRouting.DumpUi.Messages
{
    public class DumpMessage : MessageBase
    {
        public const string DefaulTopic = "DumpMessage";

        public DumpMessage() : base(DefaulTopic)
        {
        }

        public DumpFile DumpFile;
    }
}
