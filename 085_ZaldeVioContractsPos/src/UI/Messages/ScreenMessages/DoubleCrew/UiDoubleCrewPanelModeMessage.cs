/*
 * Panel mode message under the DoubleCrewPanelMode sub-topic that carries a single Visible flag,
 * false until set.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew
{
    public class UiDoubleCrewPanelModeMessage : UiMessageBase
    {
        public const string SubTopic = "DoubleCrewPanelMode";

        public UiDoubleCrewPanelModeMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public bool Visible { get; set; }
    }
}
