/*
 * Lanrarel screen message holding a list of button groups, each with a category, a start and end
 * button number, its buttons and a HasMore flag, plus a screen Number.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.LanrarelScreen
{
    [Serializable]
    public class UiListLanrarelGroupButtons : UiMessageBase
    {
        /// <summary>
        /// Being private, this SubTopic cannot be referenced from outside the class.
        /// </summary>
        private const string SubTopic = "LanrarelScreen";

        /// <summary>
        /// R-Ctor
        /// </summary>
        /// <param name="nodeName">Name of the node</param>
        public UiListLanrarelGroupButtons(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {

        }

        /// <summary>
        /// The constructor leaves this list null, so receivers cannot enumerate it until a sender
        /// assigns one.
        /// </summary>
        [DataMember]
        public List<UiLanrarelGroupButtons> UiLanrarelGroupButtons { get; set; }

        [DataMember]
        public int Number { get; set; }
    }

    public class UiLanrarelGroupButtons
    {
        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public int StartButton { get; set; }

        [DataMember]
        public int EndButton { get; set; }

        [DataMember]
        public IEnumerable<UiLanrarelButton> GroupButtons { get; set; }

        [DataMember]
        public bool HasMore { get; set; }
    }
}
