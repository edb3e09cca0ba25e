/*
 * Screen contract for a mobile order recall, with the matched orders, a title and message for the
 * search, and a flag for whether the search was local.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Mobile
{
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MobileRecallScreen
    {
        [System.Runtime.Serialization.DataMember]
        public IEnumerable<MobileRecallOrder> Orders { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsLocalSearch { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string SearchTitle { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string SearchMessage { get; set; }
    }
}
