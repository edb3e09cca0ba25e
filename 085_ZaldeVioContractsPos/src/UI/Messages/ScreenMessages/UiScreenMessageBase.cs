/*
 * Abstract base for screen messages that adds a number, an integer type and a set of screen
 * buttons.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages
{
    [System.Serializable]
    public abstract class UiScreenMessageBase : UiMessageBase
    {
        /// <summary>
        /// Arguments pass through in the order received, so a subclass calling it with (SubTopic,
        /// nodeName, posId) reaches the base in that order whatever the parameter names say.
        /// </summary>
        protected UiScreenMessageBase(string nodeName, string subTopic, int posId) : base(nodeName, subTopic, posId)
        {
            Buttons = new HashSet<UiScreenButton>();
        }

        public int Number { get; set; }

        public int Type { get; set; }

        public ISet<UiScreenButton> Buttons { get; set; }
    }
}
