/*
 * One recorded routing event, parsed from a single JSON line, whose sub-events nest into a tree;
 * DumpFile fills in TimeDiff after parsing.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ZaldeVio.Extension.SmartRouting.DumpUi.Model
{
    [DataContract]
    public class DumpEvent
    {
        internal DumpEvent[] subEvents;

        public DumpEvent()
        {
            // Starts empty so that DumpFile can call Any() on SubEvents when a JSON line has no
            // SubEvents field.
            subEvents = new DumpEvent[] { };
        }

        [DataMember]
        public string OrderKey { get; set; }

        [DataMember]
        public int SubOrderId { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Because this is typed object, Json.NET leaves a JSON object here as a JObject rather
        /// than a concrete type.
        /// </summary>
        [DataMember]
        public object Input { get; set; }

        [DataMember]
        public object Output { get; set; }

        [DataMember]
        public string Log { get; set; }

        [DataMember]
        public DumpEvent[] SubEvents
        {
            get { return subEvents; }
            set { subEvents = value; }
        }

        [DataMember]
        public double TimeDiff { get; set; }

        public static DumpEvent Parse(string s)
        {
            return JsonConvert.DeserializeObject<DumpEvent>(s);
        }
    }
}
