/*
 * Double crew car image message that passes its DoubleCrewCarImage sub-topic to
 * UiDoubleCrewPanelBaseMessage and adds one order panel, null until assigned.
 */
using ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew
{
    public class UiDoubleCrewCarImageMessage : UiDoubleCrewPanelBaseMessage
    {

        public const string SubTopic = "DoubleCrewCarImage";

        public UiDoubleCrewCarImageMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// Gets or 
        /// sets the order
        /// </summary>
        public UiOrderWidgetsPanel Order { get; set; }
    }
}
