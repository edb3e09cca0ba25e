/*
 * Returns a bool for a JSON message and whether it came from a remote source.
 */
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public interface IMessageHubFilter
    {
        bool Filter(JObject message, bool fromRemote);
    }
}
