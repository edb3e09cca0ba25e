/*
 * Links a ScreenButton to a product code in one serializable contract; LanrarelGroupButtons keeps
 * these in its GroupButtons set.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Contracts.Pos.Models.Screens.DraviDex
{
    [Serializable]
    [DataContract]
    public class LanrarelButton
    {
        [DataMember]
        public ScreenButton ScreenButton { get; set; }

        [DataMember]
        public string ProductCode { get; set; }
    }
}
