/*
 * Screen state for a mobile search, with the screen number, the search text, and whether the
 * search is local.
 */
using System;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Mobile
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MobileSearchScreen
    {
        [System.Runtime.Serialization.DataMember]
        public int ScreenNumber { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsLocalSearch { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string SearchText { get; set; }
    }
}
