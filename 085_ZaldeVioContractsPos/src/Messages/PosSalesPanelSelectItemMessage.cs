/*
 * Message under sub-topic "SalesPanelSelectItem" that names the sales panel item to select by its
 * integer ItemId, which is 0 until set.
 */
namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Message to select an item
    /// </summary>
    public class PosSalesPanelSelectItemMessage: PosMessageBase
    {
        public const string SubTopic = "SalesPanelSelectItem";

        public PosSalesPanelSelectItemMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public int ItemId
        {
            get;
            set;
        }
    }
}
