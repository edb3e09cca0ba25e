/*
 * Top-level screen contract holding an ordered list of button groups.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.DraviDex
{
    [Serializable]
    [DataContract]
    public class LanrarelScreen
    {
        public LanrarelScreen()
        {
            // With an empty list to start, callers can add groups without a null check, though
            // deserialization that bypasses constructors can leave the list null.
            LanrarelGroupButtons = new List<LanrarelGroupButtons>();
        }

        [DataMember]
        public List<LanrarelGroupButtons> LanrarelGroupButtons { get; set; }
    }
}
