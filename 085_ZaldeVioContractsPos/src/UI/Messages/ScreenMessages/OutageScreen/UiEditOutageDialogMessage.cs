using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.OutageScreen
{
    /// <summary>
    /// Outage edit dialog, holding the current selections and the lists they are chosen from.
    /// </summary>
    public class UiEditOutageDialogMessage : UiMessageBase
    {
        public const string SubTopic = "UiEditOutageDialogMessage";

        public UiEditOutageDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the selected display type 
        /// </summary>
        [DataMember]
        public string SelectedDisplayType { get; set; }

        /// <summary>
        /// Gets or sets the selected out of stock message
        /// </summary>
        [DataMember]
        public string SelectedMessage { get; set; }

        /// <summary>
        /// The arrays are sent as given. Nothing here checks that a selected value appears in its
        /// list.
        /// </summary>
        [DataMember]
        public string[] SelectedDisplayTypeList { get; set; }

        /// <summary>
        /// Null unless set. No default array is created.
        /// </summary>
        [DataMember]
        public string[] SelectedMessageList { get; set; }
    }
}
