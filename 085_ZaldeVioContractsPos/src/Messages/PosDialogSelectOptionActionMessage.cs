/*
 * Sent under sub-topic "DialogSelectOptionAction". OptionIndex holds the chosen option's index and
 * is 0 until set, as for any int property.
 */
namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Action to select a option
    /// </summary>
    public class PosDialogSelectOptionActionMessage : PosMessageBase
    {
        public const string SubTopic = "DialogSelectOptionAction";

        public PosDialogSelectOptionActionMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }
        public int OptionIndex
        {
            get;
            set;
        }
    }
}
