/*
 * Holds one alert as a data contract, so every property is serialized: its id, name, time value,
 * done state, whether an acknowledgement is required and given, and its audio file.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    [DataContract]
    public class Alert
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Time { get; set; }

        [DataMember]
        public bool Done { get; set; }

        [DataMember]
        public bool RequireAck { get; set; }

        [DataMember]
        public string AudioFile { get; set; }

        [DataMember]
        public bool Acked { get; set; }
    }
}
