/*
 * Abstract base that holds the mode and order key for the double-crew panel contracts here; both
 * members are serialized with each derived type.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew
{
    [Serializable]
    [DataContract]
    public abstract class DoubleCrewPanelBase
    {
        [DataMember]
        public ZaldeVio.Contracts.Pos.Enumerations.DoubleCrewMode Mode { get; set; }

        [DataMember]
        public string OrderKey { get; set; }

    }
}
