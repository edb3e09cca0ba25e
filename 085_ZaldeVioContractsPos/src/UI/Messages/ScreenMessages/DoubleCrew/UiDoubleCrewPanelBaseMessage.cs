/*
 * Adds a DoubleCrewMode and an order key to a UiMessageBase message.
 */
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew
{
    public class UiDoubleCrewPanelBaseMessage : UiMessageBase
    {
        /// <summary>
        /// Passes all three arguments unchanged to the base; Mode and OrderKey keep their defaults
        /// until assigned.
        /// </summary>
        public UiDoubleCrewPanelBaseMessage(string subTopic, string nodeName, int posId) : base(subTopic, nodeName, posId)
        {
        }

        public DoubleCrewMode Mode { get; set; }

        public string OrderKey { get; set; }
    }
}
