/*
 * Message under sub-topic "ToggleDynamicCrewPanel" that carries the dynamic crew panel's state as
 * the sender sees it when asking to toggle the panel.
 */
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosToggleDynamicCrewPanelMessage : PosMessageBase
    {
        public const string SubTopic = "ToggleDynamicCrewPanel";

        public PosToggleDynamicCrewPanelMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public DynamicCrewPanelState CurrentState
        {
            get; set;
        }
    }
}
