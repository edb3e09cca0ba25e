/*
 * A serializable numpad request with an optional timeout, display text and message text. The
 * constructor creates both text containers, so callers can fill them without null checks.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Numpad
{
    [Serializable]
    [DataContract]
    public class Numpad
    {
        public Numpad()
        {
            Display = new TextContainer();
            Message = new TextContainer();
        }

        [DataMember]
        public TimeSpan? Timeout { get; set; }

        [DataMember]
        public TextContainer Display { get; set; }

        [DataMember]
        public TextContainer Message { get; set; }
    }
}
