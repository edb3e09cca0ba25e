/*
 * Serializable contract that pairs an Active flag with an integer Timeout for a counter.
 */
using System.Runtime.Serialization;
using System;

namespace ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew
{
    [Serializable]
    [DataContract]
    public class GenericCounterData
    {
        [DataMember]
        public bool Active { get; set; }
        [DataMember]
        public int Timeout { get; set; }
    }
}
