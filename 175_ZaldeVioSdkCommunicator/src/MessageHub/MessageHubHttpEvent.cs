/*
 * One long-poll event: its id, its name and its data as a string.
 */
namespace ZaldeVio.Sdk.Communicator.MessageHub
{
    public class MessageHubHttpEvent
    {
        public int? EventId { get; set; }

        public string EventName { get; set; }

        public string EventData { get; set; }
    }
}
