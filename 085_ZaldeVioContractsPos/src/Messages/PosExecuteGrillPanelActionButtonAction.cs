namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Message to execute an action button on the grill panel
    /// </summary>
    public class PosExecuteGrillPanelActionButtonAction: PosMessageBase
    {
        public const string SubTopic = "ExecuteGrillPanelActionButtonAction";

        public PosExecuteGrillPanelActionButtonAction(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// ItemId is a string here, while PosSalesPanelSelectItemMessage carries an int ItemId.
        /// </summary>
        public string ItemId
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to 0 when the sender leaves it unset.
        /// </summary>
        public int ButtonIndex
        {
            get;
            set;
        }
    }
}
