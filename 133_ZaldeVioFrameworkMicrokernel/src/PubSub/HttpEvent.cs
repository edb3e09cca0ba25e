/*
 * Holds one event pushed to HTTP subscribers and renders it either as a server-sent-events text
 * block or as a JSON object. Three shared static instances carry the fixed idle, start-listening
 * and stop-listening signals. GetOutOfSyncEvent builds an event whose data reports the mismatched
 * client and server event ids.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Formatting = Newtonsoft.Json.Formatting;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public class HttpEvent
    {
        public static readonly HttpEvent Idle = new HttpEvent
            {
                EventName = "idle"
            };

        public static readonly HttpEvent StartListening = new HttpEvent
            {
                EventName = "startlistening"
            };

        public static readonly HttpEvent StopListening = new HttpEvent
            {
                EventName = "stoplistening"
            };

        public int? EventId { get; set; }

        public string EventName { get; set; }

        public string EventData { get; set; }

        /// <summary>
        /// Excluded from JSON, so ToJObject never emits the message id.
        /// </summary>
        [JsonIgnore]
        public Guid MessageId { get; set; }

        public string ToServerSentEventString()
        {
            // Worked example: EventId 5, EventName "news", EventData "a\nb" gives "id: 5\nevent:
            // news\ndata: ab\n\n". Line breaks are stripped from the data so it stays on one data
            // line. The data line and its closing blank line are always written, even when the
            // data is empty.
            string eventId = !EventId.HasValue ? string.Empty : "id: {0}\n".Fmt(EventId);
            string eventName = string.IsNullOrWhiteSpace(EventName) ? string.Empty : "event: {0}\n".Fmt(EventName);
            string eventData = "data: {0}\n\n".Fmt(string.IsNullOrWhiteSpace(EventData) ? string.Empty : EventData.Replace("\n", string.Empty).Replace("\r", string.Empty));
            return "{0}{1}{2}".Fmt(eventId, eventName, eventData);
        }

        public JObject ToJObject()
        {
            // Null properties, such as an unset EventId, are left out of the object.
            return JObject.FromObject(
                this,
                new JsonSerializer
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
        }

        public static HttpEvent GetOutOfSyncEvent(int clientEventId, int serverEventId)
        {
            HttpEvent outOfSyncEvent = new HttpEvent();
            outOfSyncEvent.EventName = "outofsync";
            // Data is compact JSON, e.g. {"lastClientEventId":3,"lastServerEventId":7}.
            outOfSyncEvent.EventData =
                (new JObject
                    {
                        {  "lastClientEventId", clientEventId },
                        {  "lastServerEventId", serverEventId }
                    })
                    .ToString(Formatting.None);
            return outOfSyncEvent;
        }
    }
}
