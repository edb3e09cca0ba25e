/*
 * Alert definition with a message key, a time, a display time, ingredient codes and the
 * AlridexDestination monitor it targets.
 */
using System;
using ZaldeVio.Contracts.PosContracts.SmartRouting;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    [Serializable]
    [DataContract]
    public class LanrarelAlert
    {
        [DataMember]
        public string MsgKey { get; set; }
        [DataMember]
        public int Time { get; set; }
        [DataMember]
        public int DisplayTime { get; set; }
        /// <summary>
        /// An unset Monitor is 0, which is Regular, not Unknown (-1).
        /// </summary>
        [DataMember]
        public AlridexDestination Monitor { get; set; }
        [DataMember]
        public List<int> IngredientCodes { get; set; }
    }
}
