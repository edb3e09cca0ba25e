using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Models.Screens.Outage;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.OutageScreen
{
    /// <summary>
    /// Outage screen holding the filter buttons, the products, the keyboard screen and the
    /// translations.
    /// </summary>
    [System.Serializable]
    public class UiOutageScreenMessage : UiMessageBase
    {
        private const string SubTopic = "OutageScreen";

        public UiOutageScreenMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }


        /// <summary>
        /// All dynamic filter buttons
        /// </summary>
        [DataMember]
        public IEnumerable<string> DynamicButtons { get; set; }

        /// <summary>
        /// OutageAvailableItems or OutageItemList
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// list of products
        /// </summary>
        [DataMember]
        public IEnumerable<OutageItems> ListProducts { get; set; }

        /// <summary>
        /// On screen KeyBoard 
        /// </summary>
        [DataMember]
        public UiScreenMessage Screen { get; set; }

        /// <summary>
        /// Screen number
        /// </summary>
        [DataMember]
        public int Number { get; set; }

        /// <summary>
        /// Translation texts keyed by string. Null unless set.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Translation { get; set; }
    }
}
