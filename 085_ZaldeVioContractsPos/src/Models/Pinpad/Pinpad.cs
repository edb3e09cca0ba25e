/*
 * A serializable pinpad request and reply. The request holds an optional timeout with display and
 * message text, which the constructor creates empty. The reply returns a timeout flag, a command
 * and a value string.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Pinpad
{
    [Serializable]
    [DataContract]
    public class Pinpad
    {
        public Pinpad()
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

    [Serializable]
    [DataContract]
    public class PinpadResponse
    {
        [DataMember]
        public bool Timeout { get; set; }

        [DataMember]
        public PinpadCommand Command { get; set; }

        /// <summary>
        /// The value travels as a string, and nothing here checks its format.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
