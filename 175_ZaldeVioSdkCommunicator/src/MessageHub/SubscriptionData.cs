/*
 * JSON body posted to subscribe: a topic and filters of any serializable shape.
 */
namespace ZaldeVio.Sdk.Communicator.MessageHub
{
    public class SubscriptionData
    {
        public string Topic { get; set; }

        public object Filters { get; set; }

    }
}
