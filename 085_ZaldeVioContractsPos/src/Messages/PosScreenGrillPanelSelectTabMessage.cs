/*
 * Message under sub-topic "ScreenGrillPanelSelectTab" that carries the index of the grill panel
 * tab to select, which is 0 until set.
 */
namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosScreenGrillPanelSelectTabMessage : PosMessageBase
    {
        public const string SubTopic = "ScreenGrillPanelSelectTab";

        public PosScreenGrillPanelSelectTabMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public int TabIndex
        {
            get;set;
        }
    }
}
