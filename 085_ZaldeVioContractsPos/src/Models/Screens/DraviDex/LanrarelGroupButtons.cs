using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace ZaldeVio.Contracts.Pos.Models.Screens.DraviDex
{
    [Serializable]
    [DataContract]
    public class LanrarelGroupButtons
    {
        public LanrarelGroupButtons()
        {
            // Pages count from 1. A deserialized instance skips this and takes Page from the data,
            // or 0 if it is absent.
            Page = 1;
        }
        [DataMember]
        public string Category { get; set; }
        [DataMember]
        public int StartButton { get; set; }
        [DataMember]
        public int EndButton { get; set; }
        /// <summary>
        /// LanrarelButton does not override equality, so the set treats distinct instances as different.
        /// </summary>
        [DataMember]
        public ISet<LanrarelButton> GroupButtons { get; set; }
        [DataMember]
        public short Page { get; set; }
    }
}
