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
            LanrarelGroupButtons = new List<LanrarelGroupButtons>();
        }

        /// <summary>
        /// Without DataMember, DataContractSerializer leaves this list out; binary serialization
        /// under [Serializable] still includes it.
        /// </summary>
        public List<LanrarelGroupButtons> LanrarelGroupButtons { get; set; }
    }
}
