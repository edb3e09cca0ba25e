/*
 * A serializable numpad reply holding a timeout flag, the chosen command and the entered value as
 * a string.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Numpad
{
    [Serializable]
    [DataContract]
    public class NumpadResponse
    {
        [DataMember]
        public bool Timeout { get; set; }

        [DataMember]
        public NumpadCommand Command { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
