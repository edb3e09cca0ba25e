/*
 * Mobile search screen message with a screen number, a local-search flag, the search text and a
 * nested UiScreenMessage for the on-screen keyboard.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.MobileRecall
{
    public class UiMobileSearchScreen : UiMessageBase
    {
        public const string SubTopic = "MobileSearchScreen";

        /// <summary>
        /// Nothing is initialized, so KeyBoardScreen is null until a sender builds one.
        /// </summary>
        public UiMobileSearchScreen(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public bool IsLocalSearch { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// get or set the on screen keyboard
        /// </summary>
        [DataMember]
        public UiScreenMessage KeyBoardScreen { get; set; }
    }
}
